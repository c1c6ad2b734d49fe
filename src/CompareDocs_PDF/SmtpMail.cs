/*
 * Speaks SMTP straight over a TCP socket. Send opens the connection, keeps its reader and writer
 * in fields, and walks through the greeting, EHLO, an optional login, the envelope, the message
 * and QUIT. Each step goes through Command, which throws IOException on a wrong or missing reply.
 * The two fields are only valid during one Send call.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace CompareDocs_PDF.MailClient
{
	/// <summary>
	/// Sends a plain-text mail by SMTP to a mail server given as "host" or "host:port" (port 25
	/// by default), logging in with AUTH LOGIN when an account is given.
	/// </summary>
	public class SmtpMail
	{
		private StreamReader srReply;
		private StreamWriter swCommand;

		public void Send(string sMailServer, string sAccount, string sPassword, string sFrom, string[] aTo, string[] aCc, string[] aBcc, string sSubject, string sBody)
		{
			string[] aServer = sMailServer.Trim().Split(':');
			// Without a colon the port is 25; with one, the text after it must be a number or
			// int.Parse throws.
			int iPort = aServer.Length > 1 ? int.Parse(aServer[1]) : 25;
			using (TcpClient oClient = new TcpClient(aServer[0], iPort))
			{
				NetworkStream oStream = oClient.GetStream();
				srReply = new StreamReader(oStream, Encoding.ASCII);
				swCommand = new StreamWriter(oStream, new UTF8Encoding(false));
				swCommand.NewLine = "\r\n";
				Command(null, 220);
				Command("EHLO " + System.Environment.MachineName, 250);
				// sAccount must not be null; an empty account skips the login, in which the user
				// name and the password are each sent Base64-encoded on a line of their own.
				if (sAccount.Length > 0)
				{
					Command("AUTH LOGIN", 334);
					Command(Convert.ToBase64String(Encoding.UTF8.GetBytes(sAccount)), 334);
					Command(Convert.ToBase64String(Encoding.UTF8.GetBytes(sPassword)), 235);
				}
				Command("MAIL FROM:<" + sFrom + ">", 250);
				// Bcc recipients join the envelope like the others, but only To and Cc become
				// headers below, so Bcc addresses stay out of the message.
				foreach (string[] aList in new string[][] { aTo, aCc, aBcc })
				{
					foreach (string sTo in aList)
						Command("RCPT TO:<" + sTo + ">", 250);
				}
				Command("DATA", 354);
				StringBuilder sbMessage = new StringBuilder();
				sbMessage.Append("From: " + sFrom + "\r\n");
				sbMessage.Append("To: " + string.Join(", ", aTo) + "\r\n");
				if (aCc.Length > 0)
					sbMessage.Append("Cc: " + string.Join(", ", aCc) + "\r\n");
				sbMessage.Append("Subject: " + sSubject + "\r\n");
				string sDate = DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zzz", System.Globalization.CultureInfo.InvariantCulture);
				sbMessage.Append("Date: " + sDate.Remove(sDate.Length - 3, 1) + "\r\n");	// +hh:mm as +hhmm
				sbMessage.Append("MIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: 8bit\r\n\r\n");
				// A line starting with a dot gets a second dot, so no body line can be read as the
				// lone "." that ends DATA; bare \n endings become \r\n.
				foreach (string sLine in sBody.Replace("\r\n", "\n").Split('\n'))
					sbMessage.Append((sLine.StartsWith(".") ? "." : "") + sLine + "\r\n");
				swCommand.Write(sbMessage.ToString());
				Command(".", 250);
				Command("QUIT", 221);
			}
		}

		/// <summary>Sends a command (none for the greeting) and reads the reply, which must have the expected code.</summary>
		private void Command(string sCommand, int iExpected)
		{
			if (sCommand != null)
			{
				swCommand.WriteLine(sCommand);
				swCommand.Flush();
			}
			string sLine;
			// Every line of a multi-line reply except the last has a '-' after its code, e.g.
			// "250-SIZE" before "250 HELP"; the loop reads up to that last line, whose code is
			// then checked.
			do
			{
				sLine = srReply.ReadLine();
				if (sLine == null)
					throw new IOException("The mail server closed the connection.");
			} while (sLine.Length > 3 && sLine[3] == '-');
			// A 251 reply is accepted wherever 250 is expected.
			if (!sLine.StartsWith(iExpected.ToString()) && !(iExpected == 250 && sLine.StartsWith("251")))
				throw new IOException("The mail server answered: " + sLine);
		}
	}
}
