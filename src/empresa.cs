/*
 * Holds a record number and an active flag as two public fields.
 */
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Web;
using C1.Win.C1FlexGrid;

namespace MobileEnc
{
    class empresa
    {
        public int numregisto;
        public string activo;
            
    }
}
