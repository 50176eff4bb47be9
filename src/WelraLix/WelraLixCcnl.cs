using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WelraLix
{
    public class WelraLixCcnl
    {
        private static string PortalUrl => Environment.GetEnvironmentVariable("CCNL_PORTAL_URL") ?? "https://ccnl-portal.example";

        public static (string, string, bool, string) Esegui(string username , string password ,out CalteVioWrapper wrapper)
        {

            string result = string.Empty;
            string error = null;
            var isActiveUser = (false, string.Empty);
            wrapper = null;

            try
            {
                try
                {
                    wrapper = new WelraLix.CalteVioWrapper(PortalUrl, username, password);
                    wrapper.GetCSRFToken();
                }
                catch (Exception ex)
                {
                    result = "Eccezione GetCSRFToken " + PortalUrl + " " + username;
                      return (result, error, isActiveUser.Item1, isActiveUser.Item2);
                }

                    try
                    {
                        wrapper.GetToken();
                    }
                    catch (Exception ex)
                    {
                       result = ex.Message + " per Utente: " + username;
                       return (result, error, isActiveUser.Item1, isActiveUser.Item2);

                    }

                try
                {
                    isActiveUser = wrapper.GetAccountStatus();
                }
                catch (Exception ex)

                {
                    result = "Eccezione GetAccountStatus " + PortalUrl + " " + username;
                    return (result, error, isActiveUser.Item1, isActiveUser.Item2);

                }
                
            }
            catch
            {
                result = "Funzione Suite Ccnl Esempio non attiva";
                return (result, error , isActiveUser.Item1, isActiveUser.Item2);
            }

            return (result, error, isActiveUser.Item1, isActiveUser.Item2);
        }

        public static async Task LoginAutomaticaRedirectCcnl(CalteVioWrapper apiWrapper, string codiceCCNL, string sezioneCCNL)
        {
            string tempHTMLLocation = Path.Combine("C:\\","flexlm");
            tempHTMLLocation = Path.Combine(tempHTMLLocation, "pdf");
            tempHTMLLocation = Path.Combine(tempHTMLLocation, "temp.html");
            string LandingPage = PortalUrl + "/api/v1/users/form-bridge";
            var formValues = new Dictionary<string, string>
            {
                { "email", apiWrapper.Username },
                { "password", apiWrapper.Password },
                { "codiceCCNL", codiceCCNL },
                { "sezioneCCNL", sezioneCCNL }
            };

            var fileSecurity = new FileSecurity();
            fileSecurity.SetAccessRuleProtection(true, false);
            fileSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, AccessControlType.Allow));

            if (File.Exists(tempHTMLLocation))
            {
                File.Delete(tempHTMLLocation);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(tempHTMLLocation));
            using (FileStream fs = new FileStream(tempHTMLLocation, FileMode.CreateNew, FileSystemRights.Write, FileShare.None, 4096, FileOptions.None, fileSecurity))
            {
                using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    writer.WriteLine("<body onload=\"goToLink()\">");
                    writer.WriteLine("<h1>" + "Redirecting..." + "</h1>");

                    writer.WriteLine("<form id=\"form\" method=\"POST\" action=\"" + LandingPage + "\">");

                    foreach (var entry in formValues)
                    {
                        writer.WriteLine("<input type=\"hidden\" name=\"" + entry.Key + "\" value=\"" + WebUtility.HtmlEncode(entry.Value) + "\">");
                    }

                    writer.WriteLine("</form>");
                    writer.WriteLine("<script> function goToLink() { document.getElementById('form').submit(); } </script>");
                    writer.WriteLine("</body>");
                }
            }

            Process.Start(new ProcessStartInfo
            {
                FileName = tempHTMLLocation,
                UseShellExecute = true
            });

            await Task.Delay(1500).ContinueWith(t => File.Delete(tempHTMLLocation));
        }
    }
}
