/*
 * Static event handlers and helpers shared by the forms' text boxes. Key-press handlers filter
 * typed characters, and leave handlers re-check the finished text and blank it when it does not
 * parse. The enter handler selects the whole content. Each handler casts sender to TextBox, so it
 * must only be attached to TextBox events. TrimAll strips separator characters, and
 * GetUserDataPath returns a per-user folder under the roaming application data directory, creating
 * it when it is missing.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace SumatorZK
{
	public class ControlTools
	{
		/// <summary>
		/// Name of the per-user data subfolder; frmParametry also uses it as the adr_Symbol key of
		/// its settings row, so changing it makes stored settings no longer found.
		/// </summary>
		public static string SymbolZest = "SumatorZK";
		public ControlTools()
		{
		}

         public static void TextBox_Enter(Object sender, System.EventArgs e)
        {
             ((TextBox)sender).Select(0,((TextBox)sender).Text.Length);
        }

        public static void TextBox_KeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            bool SuppressKey = false;
            // Four characters are swallowed by setting Handled; every other key, control keys
            // included, passes through.
            switch (e.KeyChar)
            {
                case '\'':                      // Apostrofy
                    SuppressKey = true;
                    break;
                case '%':                       // Procenty
                    SuppressKey = true;
                    break;
                case '[':
                    SuppressKey = true;
                    break;
                case ';':
                    SuppressKey = true;
                    break;
            }
            e.Handled = SuppressKey;
        }

        public static void Long_KeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            bool SuppressKey = false;
            // Only digits and backspace (char 8) get through; for example '-' is below '0' and is
            // not 8, so a minus sign is suppressed too.
            if ((e.KeyChar < '0' && e.KeyChar != (char)8) || e.KeyChar > '9')
            {
                SuppressKey = true;
            }
            e.Handled = SuppressKey;
        }

        public static void Long_Leave(Object sender, System.EventArgs e)
        {
            string sLong = ((TextBox)sender).Text;
            int iLong = 0;
            sLong = sLong.Trim();
            if (sLong.Length > 0)
            {
				// Leave re-checks the whole text because key filtering does not see text that
				// arrives by other means; a value outside Int32 range, such as eleven nines, fails
				// TryParse and the box is emptied.
				if (!Int32.TryParse(sLong, out iLong))
                  sLong = string.Empty;
            }
            ((TextBox)sender).Text = sLong;
        }

        public static void Double_Leave(Object sender, System.EventArgs e)
        {
            string sDouble = ((TextBox)sender).Text;
            double dDouble = 0;
            // Trimmed text is written back even when valid, so " 12 " becomes "12"; blank input
            // stays empty without being parsed.
            sDouble = sDouble.Trim();
            if (sDouble.Length > 0)
            {
				// Parsing follows the current culture's number format.
				if (!Double.TryParse(sDouble, out dDouble))
                  sDouble = string.Empty;
            }
            ((TextBox)sender).Text = sDouble;
        }

        public static void Double_KeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            bool SuppressKey = false;
            string sDouble = ((TextBox)sender).Text.Trim();
            double dDouble = 0;

            // A comma is allowed once, and only when the text so far is empty or already parses as
            // a number. A period goes through the same checks and is then turned into a comma, so
            // typing '.' after "12" shows "12,".
            switch (e.KeyChar)
            {
                case ',':
                    if (sDouble.IndexOf(',') < 0)
                    {
                        if (sDouble.Length > 0)
                        {
							if (!Double.TryParse(sDouble, out dDouble))
                            {
                                SuppressKey = true;
                            }
                        }
                    }
                    else
                    {
                        SuppressKey = true;
                    }
                    break;
                case '.':
                    if (sDouble.IndexOf(',') < 0)
                    {
                        if (sDouble.Length > 0)
                        {
							if (!Double.TryParse(sDouble, out dDouble))
                            {
                                SuppressKey = true;
                            }
                            else
                            {
                                e.KeyChar = ',';
                            }
                        }
                       else
                       {
                            e.KeyChar = ',';
                       }
                    }
                    else
                    {
                        SuppressKey = true;
                    }
                    break;
                default:
                    // Any other key must be a digit or backspace.
                    if ((e.KeyChar < '0' && e.KeyChar != (char)8) || e.KeyChar > '9')
                    {
                        SuppressKey = true;
                    }
                    break;
            }
            e.Handled = SuppressKey;
        }

        public static string TrimAll(string tekst)
        {
            string s = string.Empty;
            for (int i = 0; i < tekst.Length; i++)
            {
                // char.IsSeparator drops space, line and paragraph separators anywhere in the
                // string, non-breaking spaces included, so "1 234 567" becomes "1234567"; tabs are
                // control characters rather than separators and stay.
                if (!char.IsSeparator(tekst, i))
                {
                    s = s + tekst[i].ToString();
                }
            }
            return s;
        }

        public static string GetUserDataPath()
        {
            string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // The subpath ends with a backslash, so a file name can be appended directly to the
            // result.
            sPath = Path.Combine(sPath, @"FENVEREN\" + ControlTools.SymbolZest + @"\");

            // CreateDirectory also makes any missing parent folders, so the first call on a new
            // profile builds the whole path.
            if (!Directory.Exists(sPath))
                Directory.CreateDirectory(sPath);

            return sPath;
        }
	}
}
