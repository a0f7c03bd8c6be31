using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Builds the licence-request mail as an HTML message with an attachment and hands it to the
    /// user's mail program as an .eml file; nothing is sent from here.
    /// </summary>
    public class EmailBuilder
    {
        string subject = "";
        readonly StringBuilder body = new StringBuilder();
        string attachment, attachmentName, attachmentType;
        public string FilePath { get; private set; }

        public void AddSubject(string text) => subject = text;
        public void AddHeader(string html) => body.Append("<h3>").Append(html).Append("</h3>");
        public void AddParagraph(string html) => body.Append("<p>").Append(html).Append("</p>");
        public void AddSignature(string title, string company, string street, string city, string country) =>
            body.Append("<p>").Append(string.Join("<br/>", title, company, street, city, country)).Append("</p>");
        public void AddSignature(string title, string company, string street, string city, string country, string key, string web) =>
            body.Append("<p>").Append(string.Join("<br/>", title, company, street, city, country, web)).Append("</p>");
        public void FinishMail() => body.Insert(0, "<html><body>").Append("</body></html>");

        /// <summary>base64: the file's bytes in base64; the note goes into the text.</summary>
        public void AddAttachment(string base64, string name, string extension, string note, string mimetype, bool inline)
        {
            attachment = base64;
            attachmentName = name + "." + extension;
            attachmentType = mimetype;
            AddParagraph(note);
        }

        /// <summary>Writes the mail as title.eml into the temp folder and opens it with the program registered for protocol.</summary>
        public void Commit(string title, string protocol)
        {
            const string boundary = "----=_request";
            var eml = new StringBuilder()
                .AppendLine("X-Unsent: 1")
                .AppendLine("Subject: " + subject)
                .AppendLine("MIME-Version: 1.0")
                .AppendLine($"Content-Type: multipart/mixed; boundary=\"{boundary}\"").AppendLine()
                .AppendLine("--" + boundary).AppendLine("Content-Type: text/html; charset=utf-8").AppendLine().AppendLine(body.ToString());
            if (attachment != null)
                eml.AppendLine("--" + boundary)
                   .AppendLine($"Content-Type: {attachmentType}; name=\"{attachmentName}\"")
                   .AppendLine("Content-Transfer-Encoding: base64")
                   .AppendLine($"Content-Disposition: attachment; filename=\"{attachmentName}\"").AppendLine()
                   .AppendLine(attachment);
            eml.AppendLine("--" + boundary + "--");
            FilePath = Path.Combine(Path.GetTempPath(), title + ".eml");
            File.WriteAllText(FilePath, eml.ToString());
            Process.Start(new ProcessStartInfo(FilePath) { UseShellExecute = true });
        }
    }
}
