namespace WelraLix
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    internal class Program
    {
        static async Task Main(string[] args)
        {
            try
            {
                var username = args[0];
                var password = args[1];
                string sezioneCCNL = string.Empty;
                if (args[3] == "1")
                {
                    sezioneCCNL = "app";
                }
                else if (args[3] == "3")
                {
                    sezioneCCNL = "div";
                }
                else if (args[3] == "6")
                {
                    sezioneCCNL = "rb";
                }
                else if (args[3] == "7")
                {
                    sezioneCCNL = "prova";
                }
                else if (args[3] == "8")
                {
                    sezioneCCNL = "pre";
                }
                else if (args[3] == "9")
                {
                    sezioneCCNL = "smi";
                }
                else
                {
                    sezioneCCNL = string.Empty;
                }

                string codiceCCNL = CalteVioTrascodifica.CercaCodiceEdCcnl(args[2]);
                if (string.IsNullOrWhiteSpace(codiceCCNL))
                {
                    System.Windows.Forms.MessageBox.Show("Contratto non codificato in Suite Ccnl", "Esempio S.r.l.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                var resultWrap = WelraLixCcnl.Esegui(username, password, out var wrap);
                if (wrap != null && resultWrap.Item3)
                {
                    await WelraLixCcnl.LoginAutomaticaRedirectCcnl(wrap, codiceCCNL, sezioneCCNL);
                }
                else
                {
                    MessageBox.Show("Funzione Suite Ccnl non attiva ", "Esempio S.r.l.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Funzione Suite Ccnl non attiva ", "Esempio S.r.l.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
