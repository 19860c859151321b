// Stand-in for the direct-messaging mail gateway that carries clinical documents to a recipient's
// direct address (an outside server, not rebuilt): a message handed to it is written, with its
// addressing, to the outgoing folder the gateway collects (setting MUOutgoingFolder of the program's
// configuration, default a folder under the temp directory).
using System;
using System.Configuration;
using System.IO;

namespace Stubs.Mail
{
    public static class MailGateway
    {
        /// <summary>Hands on a message and, when there is one, the document it carries (named by its key).</summary>
        public static void Send(string to, string subject, string message, decimal documentKey, string document)
        {
            string folder = ConfigurationManager.AppSettings["MUOutgoingFolder"];
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "MUOutgoing");
            Directory.CreateDirectory(folder);
            string name = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + documentKey);
            File.WriteAllText(name + ".txt", "To: " + to + Environment.NewLine + "Subject: " + subject + Environment.NewLine + Environment.NewLine + message + Environment.NewLine);
            if (document != null)
                File.WriteAllText(name + ".xml", document);
        }
    }
}
