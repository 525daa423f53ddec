using System;
using System.Windows.Forms;

namespace MobileEnc
{
	static class Program
	{
		/// <summary>
		/// Ponto de entrada principal da aplicação.
		/// </summary>
		[MTAThread]
		static void Main()
		{            
            // Closing the main menu form ends the message loop and the application.
            Application.Run(new formMenu());
		}
	}
}
