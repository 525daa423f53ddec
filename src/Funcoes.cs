/*
 * Helpers shared by the forms: two parsers turn a "key:text;key:text" string into key/text pairs,
 * extenso spells a money amount out in Portuguese words, and ArredondaVal rounds a value whose
 * fractional part is exactly one half upward instead of to the even neighbour. The methods keep no
 * shared state and can be called in any order. extenso lays the number out in a fixed
 * twelve-character field and walks it one character at a time, choosing each word and connector
 * from the digit's position and its neighbours.
 */
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Data.SqlClient;


namespace MobileEnc
{
    /// <summary>
    /// ListaToList stores the part before the colon, a string, in Value and the part after it in
    /// Texto.
    /// </summary>
    public struct struct_Lista
    {
        private object objValue;
        private string stexto;

        public object Value
        {
            get { return objValue; }
            set { objValue = value; }
        }

        public string Texto
        {
            get { return stexto; }
            set { stexto = value; }
        }
    }
    public static class Funcoes
    {
        /// <summary>
        /// Splits on ';' into entries and each entry on ':' into value and text, so "1:Um;2:Dois"
        /// yields ("1","Um") and ("2","Dois") in input order. An entry without a colon makes
        /// valoresdentro[1] throw, and the empty catch skips just that entry; text after a second
        /// colon is dropped. An empty input gives one empty entry, which is skipped, so the list
        /// comes back empty. A null input throws, since the split happens outside the try.
        /// </summary>
        public static List<struct_Lista> ListaToList(string Lista)
        {
            List<struct_Lista> ls = new List<struct_Lista>();
            string texto = Lista;
            struct_Lista Registo;
            string[] valores = texto.Split(';');
            for (int cnt = 0; cnt <= valores.GetLength(0) - 1; cnt++)
            {
                if (valores.Length > 0)
                {
                    try
                    {
                        string[] valoresdentro = valores[cnt].Split(':');
                        Registo = new struct_Lista();
                        Registo.Value = valoresdentro[0];
                        Registo.Texto = valoresdentro[1];
                        ls.Add(Registo);
                    }
                    catch { }
                }
            }
            return ls;
        }

        /// <summary>
        /// Same parsing as ListaToList, but into a ListDictionary keyed by the part before the
        /// colon. ListDictionary.Add throws on a repeated key and the catch swallows it, so for
        /// "A:x;A:y" the first text, "x", is kept.
        /// </summary>
        public static ListDictionary ListaToListDictionary(string Lista)
        {
            ListDictionary ls = new ListDictionary();
            string texto = Lista;
            string[] valores = texto.Split(';');
            for (int cnt = 0; cnt <= valores.GetLength(0) - 1; cnt++)
            {
                if (valores.Length > 0)
                {
                    try
                    {
                        string[] valoresdentro = valores[cnt].Split(':');
                        ls.Add(valoresdentro[0], valoresdentro[1]);
                    }
                    catch { }
                }
            }
            return ls;
        }

        /// <summary>
        /// Only "DOLARES", "EUROS" and "ESCUDOS" set currency words; "" returns "" at once, and any
        /// other name yields the number words with no currency words. Sexo "M" picks Um/Dois, any
        /// other value Uma/Duas. The value is read with two decimals and right-aligned in twelve
        /// characters: positions 0-2 millions, 3-5 thousands, 6-8 units, 9 the decimal separator,
        /// 10-11 cents.
        /// </summary>
        public static string extenso(double Var0, string Cambio, string Sexo)
        {
            string RestultExtenso = "";
            string[] Unidades = new string[10];
            string[] Decenas = new string[9];
            string[] Centenas = new string[9];
            string[] Vinte_Dez = new string[10];

            StringBuilder ii = new StringBuilder();
            ii.Append("");

            int milhao = 0;
            string Res = "";
            int Tam_Var0 = 0;
            string Var1 = "";
            string Moeda_Centimois = "";
            string Moeda_Centimois_Plural = "";
            string Moeda = "";
            string Moeda_Plural = "";
            string Moeda_Inteira = "";

            if (Cambio == "DOLARES")
            {
                Moeda_Centimois = " Cêntimo";
                Moeda_Centimois_Plural = " Cêntimos";
                Moeda = " Dollar";
                Moeda_Plural = " Dollars";
                // Moeda_Inteira is still empty here, so this is just " Zero ", appended only when
                // the whole amount is zero.
                Moeda_Inteira = " Zero " + Moeda_Inteira;
            }

            if (Cambio == "EUROS")
            {
                Moeda_Centimois = " Cêntimo";
                Moeda_Centimois_Plural = " Cêntimos";
                Moeda = " Euro";
                Moeda_Plural = " Euros";
                Moeda_Inteira = " Zero " + Moeda_Inteira;
            }

            if (Cambio == "ESCUDOS")
            {
                Moeda_Centimois = " Centavo";
                Moeda_Centimois_Plural = " Centavos";
                Moeda = " Escudo";
                Moeda_Plural = " Escudos";
                Moeda_Inteira = " Zero " + Moeda_Inteira;
            }

            if (Cambio == "")
            {
                return RestultExtenso;
            }
            else
            {
                if (Sexo == "M")
                {
                    Unidades[0] = "Um";
                    Unidades[1] = "Dois";
                }
                else 
                {
                    Unidades[0] = "Uma";
                    Unidades[1] = "Duas";
                }
                Unidades[2] = "Três";
                Unidades[3] = "Quatro";
                Unidades[4] = "Cinco";
                Unidades[5] = "Seis";
                Unidades[6] = "Sete";
                Unidades[7] = "Oito";
                Unidades[8] = "Nove";
                Unidades[9] = "Zero";
                // Each table is indexed by the digit minus one, so digit 1 reads element 0.
                Decenas[0] = "Dez";
                Decenas[1] = "Vinte";
                Decenas[2] = "Trinta";
                Decenas[3] = "Quarenta";
                Decenas[4] = "Cinquenta";
                Decenas[5] = "Sessenta";
                Decenas[6] = "Setenta";
                Decenas[7] = "Oitenta";
                Decenas[8] = "Noventa";
                Centenas[0] = "Cento";
                Centenas[1] = "Duzentos";
                Centenas[2] = "Trezentos";
                Centenas[3] = "Quatrocentos";
                Centenas[4] = "Quinhentos";
                Centenas[5] = "Seiscentos";
                Centenas[6] = "Setecentos";
                Centenas[7] = "Oitocentos";
                Centenas[8] = "Novecentos";
                Vinte_Dez[0] = "Onze";
                Vinte_Dez[1] = "Doze";
                Vinte_Dez[2] = "Treze";
                Vinte_Dez[3] = "Catorze";
                Vinte_Dez[4] = "Quinze";
                Vinte_Dez[5] = "Dezasseis";
                Vinte_Dez[6] = "Dezassete";
                Vinte_Dez[7] = "Dezoito";
                Vinte_Dez[8] = "Dezanove";
                Vinte_Dez[9] = "Dez";

                // Var0.ToString below formats with the same current culture, so this is the
                // separator the searches look for.
                string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                Var1 = Var0.ToString();
                Var1 = Var1.Trim();
                // Normalise to exactly two decimals: no separator adds "00", one decimal digit
                // gets a "0", and more than two are cut, not rounded, so 7.5 becomes "7.50" and
                // 1.239 becomes "1.23".
                int pos = Var1.IndexOf(sep);
                if (pos < 0)
                {
                    Var1 = Var1 + sep + "00";
                }
                int ndec = Var1.IndexOf(sep);
                int ndec2 = Var1.Length - ndec - 1;
	            if (ndec2 == 1) 
                { 
                    Var1 += "0"; 
                }
	            if ( ndec2 > 2) 
                {
		            Var1 = Var1.Substring(0, Var1.IndexOf(sep) + 3);
	            }
                Tam_Var0 = Var1.Length;

                // Left-pad with spaces to twelve characters so each position has a fixed meaning;
                // 123.45 becomes six spaces plus "123.45". The layout holds for up to nine integer
                // digits.
                for (int cont = 0; cont < (12 - Tam_Var0); cont++)
                {
                    Res = Res + " ";
                }
                Res = Res + Var1;

                // milhao = 1 marks that the digit just handled takes no connector or group word
                // after it; it is reset after every digit.
                milhao = 0;

                // Trace for 123.45 in euros: i=6 gives "Cento" and " e ", i=7 "Vinte" and " e ",
                // i=8 "Três", the separator adds " Euros" and " e ", i=10 "Quarenta" and " e ",
                // i=11 "Cinco" and " Cêntimos": "Cento e Vinte e Três Euros e Quarenta e Cinco
                // Cêntimos".
                for (int i = 0; i <= 11; i++)
                {
                    if ((Res.Substring(i, 1) != " ") && (Res.Substring(i, 1) != sep) ) 
                    {
                        // Hundreds digits. A 1 followed by "00" is "Cem", prefixed with "e " in
                        // the units group when higher digits exist (1100 gives "Mil e Cem"),
                        // otherwise "Cento"; a 0 adds nothing and suppresses the connector.
                        if ((i == 0) || (i == 3) || (i == 6) ) 
                        {
                            if (Res.Substring(i, 1) == "1")
                            {
                                if (Res.Substring(i + 1, 2) != "00")
                                {
                                    ii.Append(Centenas[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);
                                }
                                else if ((i == 6) && (Res.Substring(0, 6) != "      "))
                                {
                                    ii.Append("e Cem");
                                    milhao = 1;
                                }
                                else
                                {
                                    ii.Append("Cem");
                                    milhao = 1;
                                }
                            }
                            else if (Res.Substring(i, 1) != "0")
                            {
                                ii.Append(Centenas[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);

                                if (Res.Substring(i + 1, 2) == "00")
                                {
                                    milhao = 1;
                                }
                            }
                            else
                                milhao = 1;
                        }
                        else
                        {
                            // Units digits of each group and the last cent digit. A 1 in the
                            // millions group with nothing before it reads "Um Milhão ", and a 1 in
                            // the thousands group with nothing before it, or a thousands group of
                            // "001", reads "Mil "; both set milhao so no group word is added
                            // again.
                            if ((i == 2) || (i == 5) || (i == 8) || (i == 11))
                            {
                                if (Res.Substring(i, 1) == "1")
                                {
                                    if ((i == 2) && (Res.Substring(0, 2) == "  "))
                                    {
                                        ii.Append("Um Milhão ");
                                        milhao = 1;
                                    }
                                    else if ((i == 5) && ((Res.Substring(0, 5) == "     ") || Res.Substring(3,3) == "001"))
                                    {
                                        ii.Append("Mil ");
                                        milhao = 1;
                                    }
                                    else
                                    {
                                        ii.Append(Unidades[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);
                                    }
                                }
                                else if (Res.Substring(i, 1) != "0")
                                {
                                    ii.Append(Unidades[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);
                                }
                                else if (i == 11 && (Res.Substring(10, 2) == "00"))
                                {
                                    milhao = 1;
                                }
                            }
                            else
                            {
                                // Tens digits. A 1 reads the next digit too, giving "Dez" for 10
                                // or the Vinte_Dez word for 11-19 (15 gives "Quinze"), and i += 1
                                // skips that units digit, so the group-word check below runs for
                                // the units position. Other tens get " e " only when a nonzero
                                // units digit follows.
                                if ((i == 1) || (i == 4) || (i == 7) || (i == 10))
                                {
                                    if (Res.Substring(i, 1) == "1")
                                    {
                                        if (Res.Substring(i + 1, 1) == "0")
                                        {
                                            ii.Append(Decenas[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);
                                        }
                                        else
                                        {
                                            ii.Append(Vinte_Dez[(Convert.ToInt32(Res.Substring(i + 1, 1)) - 1)]);
                                        }
                                        i += 1;
                                    }
                                    else if (Res.Substring(i, 1) != "0")
                                    {
                                        ii.Append(Decenas[(Convert.ToInt32(Res.Substring(i, 1)) - 1)]);

                                        if (Res.Substring(i + 1, 1) == "0")
                                        {
                                            milhao = 1;
                                        }
                                    }
                                    else
                                        milhao = 1;
                                }
                            }
                        }
                        // After the millions digit " Milhões "; after the thousands digit " Mil "
                        // unless that group is "000", or "De" when thousands and units are all
                        // zero (2000000 gives "Dois Milhões De"); after the last cent digit the
                        // cents word, singular only for "01"; " e " after any other digit except
                        // the units digit at i == 8.
                        if (milhao != 1)
                        {
                            if (i == 2) 
                            {
                                ii.Append(" Milhões ");
                            }
                            else if (i == 5)
                            {
                                if (Res.Substring(3, 6) == "000000") 
                                {
                                    ii.Append("De");
                                }
                                else 
                                { 
                                    if (Res.Substring(3, 3) != "000") 
                                    {
                                        ii.Append(" Mil ");
                                    }
                                }
                            }
                            else if (i == 11)
                            {
                                if (Res.Substring(10, 2) == "01")
                                    ii.Append(Moeda_Centimois);
                                else
                                    ii.Append(Moeda_Centimois_Plural);
                            }
                            else if (i != 8) 
                                ii.Append(" e "); 
                        }
                        milhao = 0;
                    }

                    // The integer part is the padded text before the separator, read with its
                    // leading spaces. " e " joins the cents only when there are cents and the
                    // amount exceeds 1, so 0.50 reads just "Cinquenta Cêntimos".
                    if (Res.Substring(i, 1) == sep)
                    {
                        if (Convert.ToInt32(Res.Substring(0, i)) == 1)
                        {
                            ii.Append(Moeda);
                        }
                        else if (Convert.ToDouble(Res.Substring(0, i)) > 1)
                        {
                            ii.Append(Moeda_Plural);
                        }
                        else if (Convert.ToDouble(Res) == 0)
                        {
                            ii.Append(Moeda_Inteira);
                        }

                        if (Res.Substring(10, 2) != "00" && Convert.ToDouble(Res) > 1)
                        {
                            ii.Append(" e ");
                        }
                    }
                }
                RestultExtenso = ii.ToString();
                return RestultExtenso;
            }
        }

        /// <summary>
        /// Math.Round by default sends a midpoint to the even neighbour (2.5 to 2). A value whose
        /// fractional part is exactly 0.5 is nudged up by 1e-12 first, so 2.5 gives 3, and
        /// Math.Floor makes -2.5 give -2. Only the whole-number fraction is tested, so 1.125 to two
        /// places keeps the default rounding.
        /// </summary>
        internal static double ArredondaVal(double valor, int decimais)
        {
            double ar = 0;
            double re = Math.Floor(valor);

            double xq = valor - re;
            if (xq == 0.5)
                valor = valor + 0.000000000001;

            ar = Math.Round(valor, decimais);
            return ar;
        }

    }
}
