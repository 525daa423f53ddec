using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

namespace MobileEnc
{
    /// <summary>
    /// Classe de impressão de texto para impressoras de RECEBIMENTOS e VIAGENS
    /// </summary>
    public class RS232Printer
    {
        /// <summary>
        /// Fixed-width text lines, indexed from zero, that are built up and then sent by
        /// SendToPrinter.
        /// </summary>
        private List<string> m_lista;
        
        int m_totalcolunas = 0;

        public RS232Printer()
        {
            m_lista = new List<string>();
        }

        /// <summary>
        /// Inicia colunas, conforme papel, normalmente usa 40 mas apenas
        /// funciona bem em modo CONDENSED.
        /// </summary>
        /// <param name="Total_Colunas"></param>
        public void Init(int Total_Colunas)
        {
            // Call this before writing. Every write is cut to this width, and blank lines are
            // padded to it.
            m_totalcolunas = Total_Colunas;
        }

        /// <summary>
        /// Escreve texto alinhado à esquerda
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="coluna"></param>
        /// <param name="texto"></param>
        public void L(int linha, int coluna, string texto)
        {
            CheckLinha(linha);

            // Insert shifts existing characters right rather than overwriting them, and the cut
            // drops whatever passes the width. With width 40, L(0, 35, "ABCDEFGH") keeps only
            // "ABCDE". coluna beyond the line length throws.
            string conteudo = m_lista[linha].Insert(coluna, texto);
            conteudo = conteudo.Substring(0, m_totalcolunas);
            m_lista[linha] = conteudo;
        }

        /// <summary>
        /// Escreve texto alinhado à direita
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="coluna"></param>
        /// <param name="texto"></param>
        public void R(int linha, int coluna, string texto)
        {
            CheckLinha(linha);

            // coluna is the exclusive end column. R(0, 40, "12,50") fills columns 35 to 39. Text
            // longer than coluna keeps its rightmost coluna characters.
            string trim = texto.Trim();
            int tam = trim.Length;
            // Texto longer? Cut it off at right-hand-side
            if (tam > coluna)
            {
                trim = trim.Substring(tam - coluna, coluna);
                tam = trim.Length;
            }

            string conteudo = m_lista[linha].Insert(coluna - tam, trim);
            conteudo = conteudo.Substring(0, m_totalcolunas);
            m_lista[linha] = conteudo;
        }

        /// <summary>
        /// Escreve texto alinhado ao centro do intervao definido por col1 e col2
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="col1"></param>
        /// <param name="col2"></param>
        /// <param name="texto"></param>
        public void C(int linha, int col1, int col2, string texto)
        {
            CheckLinha(linha);

            string trim = texto.Trim();
            int tam = trim.Length;

            int tamIntervalo = col2 - col1;
            // With col1 0, col2 40 and "TOTAL": the centre is 20, half the text is 2, so the text
            // starts at column 18. Text wider than the interval can start left of col1, and a
            // negative start throws.
            int centro = tamIntervalo / 2;

            int tamMetadeTrim = tam / 2;

            string conteudo = m_lista[linha].Insert(col1 + (centro - tamMetadeTrim), trim);
            conteudo = conteudo.Substring(0, m_totalcolunas);
            m_lista[linha] = conteudo;
        }

        /// <summary>
        /// Escreve texto limitando ao max de X por linha fazendo word wrapping, usando palavras para quebra de linha
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="coluna"></param>
        /// <param name="texto"></param>
        /// <param name="largura"></param>
        /// <returns></returns>
        public int M(int linha, int coluna, string texto, int largura)
        {
            // Returns the next line index for wrapped text. For text that fits, it returns linha
            // itself.
            int linhanr = linha;
            int colnr = 0;
            int tam = texto.Length;

            // Textos menores que a linha vão aqui
            if (tam <= largura)
            {
                CheckLinha(linhanr);

                string conteudo = m_lista[linhanr].Insert(coluna, texto);
                conteudo = conteudo.Substring(0, m_totalcolunas);
                m_lista[linhanr] = conteudo;
            }
            else
            {
                // Por palavras
                char[] delimiters = new char[] { ' ' };
                // Splitting on single spaces turns runs of spaces into empty words, each adding
                // one extra space.
                string[] words = texto.Split(delimiters);

                StringBuilder line = new StringBuilder();

                foreach (string word in words)
                {
                    string pal = word;
                    // (Só deve acontecer quando um url tem mais de 42 caracteres)
                    if (pal.Length > largura) continue;

                    // The trailing space about to be added is not counted, so a chunk can reach
                    // largura + 1 characters.
                    if (line.Length + word.Length > largura)
                    {
                        CheckLinha(linhanr);

                        string conteudo = m_lista[linhanr].Insert(coluna, line.ToString());
                        conteudo = conteudo.Substring(0, m_totalcolunas);
                        m_lista[linhanr] = conteudo;

                        linhanr++;
                        line = new StringBuilder();
                    }

                    line.Append(word);
                    line.Append(" ");
                }

                if (line.Length > 0)
                {
                    CheckLinha(linhanr);

                    string conteudo = m_lista[linhanr].Insert(coluna, line.ToString());
                    conteudo = conteudo.Substring(0, m_totalcolunas);
                    m_lista[linhanr] = conteudo;

                    linhanr++;
                    line = new StringBuilder();
                }
            }

            return linhanr;
        }

        private void CheckLinha(int linha)
        {
            // Pads with full-width blank lines, so lines skipped between writes print as empty
            // lines.
            if ((m_lista.Count - 1) < linha)
            {
                while ((m_lista.Count - 1) < linha)
                {
                    m_lista.Add(new String(' ', m_totalcolunas));
                }
            }
        }

        /// <summary>
        /// Envia conteudo para impressora associada ao bloutooth definido no formulário
        /// </summary>
        public void SendToPrinter(SerialPort m_port)
        {
            // Each line ends with a carriage return only. Lines are sent accent-stripped, with an
            // optional pause of MainMod.printer_espera milliseconds between them.
            for (int i = 0; i < m_lista.Count; i++)
            {
                string linha = TiraAcentos(m_lista[i]);
                m_port.Write(linha);
                m_port.Write("\r");
                // Adiciona pausa no sentido de não pôr a impressora a encravar...
                if (MainMod.printer_espera > 0)
                    System.Threading.Thread.Sleep(MainMod.printer_espera);
            }
            // Clearing after sending lets the same instance build the next print. If a Write
            // throws, the buffer stays as it was.
            m_lista.Clear();
        }

        /// <summary>
        /// Retira acentos de forma a ser possível impressão
        /// com simples menu code pages da HP PRO 350
        /// </summary>
        /// <param name="conteudo"></param>
        /// <returns></returns>
        private string TiraAcentos(string conteudo)
        {
            // Every replacement swaps one character for one character, so line widths are kept.
            // Characters not listed pass through unchanged.
            string finalResult = "";
            finalResult = conteudo.Replace('Ã', 'A');
            finalResult = finalResult.Replace('ã', 'a');
            finalResult = finalResult.Replace('Ç', 'C');
            finalResult = finalResult.Replace('ç', 'c');

            finalResult = finalResult.Replace('Á', 'A');
            finalResult = finalResult.Replace('á', 'a');
            finalResult = finalResult.Replace('À', 'A');
            finalResult = finalResult.Replace('à', 'a');
            finalResult = finalResult.Replace('È', 'E');
            finalResult = finalResult.Replace('è', 'e');
            finalResult = finalResult.Replace('ê', 'e');
            finalResult = finalResult.Replace('Ê', 'E');
            finalResult = finalResult.Replace('É', 'E');
            finalResult = finalResult.Replace('é', 'e');
            finalResult = finalResult.Replace('Ì', 'I');
            finalResult = finalResult.Replace('ì', 'i');
            finalResult = finalResult.Replace('Í', 'I');
            finalResult = finalResult.Replace('í', 'i');
            finalResult = finalResult.Replace('Ù', 'U');
            finalResult = finalResult.Replace('ù', 'u');
            finalResult = finalResult.Replace('Ú', 'U');
            finalResult = finalResult.Replace('ú', 'u');
            finalResult = finalResult.Replace('Ó', 'O');
            finalResult = finalResult.Replace('ó', 'o');
            finalResult = finalResult.Replace('Õ', 'O');
            finalResult = finalResult.Replace('õ', 'o');
            finalResult = finalResult.Replace('Ô', 'O');
            finalResult = finalResult.Replace('ô', 'o');
            finalResult = finalResult.Replace('Ò', 'O');
            finalResult = finalResult.Replace('ò', 'o');

            finalResult = finalResult.Replace('º','.');
            finalResult = finalResult.Replace('ª','.');
            finalResult = finalResult.Replace('€','E');

            return finalResult;
        }
    }
}
