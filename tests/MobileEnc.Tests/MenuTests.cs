/*
 * Opens the main menu with a seeded seller code, checks that setting is loaded, then clicks each
 * area button in turn. A button's screen can block PerformClick in its own modal loop, so a timer
 * ticking every 100 ms inside that loop records and closes every visible form but the menu,
 * letting the click return; each expected screen type must then be among those closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileEnc.Tests
{
    public class MenuTests
    {
        /// <summary>The main menu loads the settings and opens each area; Sair closes it.</summary>
        [Fact]
        public void MenuAbreCadaAreaEFecha()
        {
            Ambiente.NovaBase("update Configura set vendedor='07'");
            formMenu menu = new formMenu();
            menu.Show();
            Assert.Equal("07", MainMod.Vendedor);
            string[] botoes = { "butEncomendas", "butRecibos", "butListaRecibos", "butObjectivos", "butExportar", "butInventario" };
            Type[] ecras = { typeof(formEncomendas), typeof(formRecibos), typeof(formListaRecibos), typeof(formObjectivos), typeof(formExportaEncomendas), typeof(formInventarioInsScanner) };
            for (int i = 0; i < botoes.Length; i++)
            {
                List<Type> abertos = new List<Type>();
                Timer t = new Timer();
                t.Interval = 100;
                // Closes whatever the button opened, dialogs that the screen opens at load included.
                t.Tick += delegate
                {
                    // Copied first, because closing forms changes Application.OpenForms while it
                    // is enumerated.
                    foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                        if (f != menu && f.Visible) { abertos.Add(f.GetType()); f.Close(); }
                };
                t.Start();
                Ambiente.Campo<Button>(menu, botoes[i]).PerformClick();
                // Stops this button's timer before the next button's click starts its own.
                t.Dispose();
                Assert.Contains(ecras[i], abertos);
            }
            Ambiente.Menu(menu, "menuSair");
            // Either outcome counts as closed.
            Assert.True(menu.IsDisposed || !menu.Visible);
        }
    }
}
