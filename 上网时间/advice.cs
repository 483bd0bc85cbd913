using System.Configuration;
using System.Net.Mail;
using System.Text;

namespace 上网时间
{
    /// <summary>
    /// Mails error reports through the SMTP server that App.config names.
    /// </summary>
    public class advice
    {
        public void SendEmail(string subject, string body)
        {
            MailMessage mail = new MailMessage(ConfigurationManager.AppSettings["MailFrom"], ConfigurationManager.AppSettings["MailTo"], subject, body);
            mail.IsBodyHtml = true;
            mail.SubjectEncoding = Encoding.UTF8;
            mail.BodyEncoding = Encoding.UTF8;
            SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], int.Parse(ConfigurationManager.AppSettings["SmtpPort"]));
            try
            {
                client.Send(mail);
            }
            catch (SmtpException)
            {
                // The report is sent from a pool thread; an unreachable server must not end the program.
            }
        }
    }
}
