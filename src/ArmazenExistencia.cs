/*
 * A plain data holder with four text fields and one double, existe.
 */
namespace MobileEnc
{
    class ArmazenExistencia
    {
        public string armazem;
        public string lote;
        public string datavalidade;
        public string datafabrico;
        public double existe;
    }
}
