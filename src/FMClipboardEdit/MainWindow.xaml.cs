/*
 * Reads clipboard data in one of several named formats, shows it as editable text, and writes the
 * edited text back in the same format. The Get handler picks a format, stores it in hitFormat,
 * skips a 4-byte header and decodes the rest as UTF-8 into getPreview. The Set handler runs only
 * after Get found a format: it re-encodes getPreview and puts it back behind a new 4-byte length
 * header.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FMClipboardEdit
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared between the two handlers; empty means no format was found, so Set does nothing.
        /// </summary>
        public string hitFormat = "";
        public string hitFormatLabel = "";

        public MainWindow()
        {
            InitializeComponent();
        }

        private void buttonGet_Click(object sender, RoutedEventArgs e)
        {

            hitFormat = "";
            hitFormatLabel = "-";
            string[] formatList = Clipboard.GetDataObject().GetFormats();

            // The first match in this chain wins, so if both Mac-XMTB and Mac-XMFD are present,
            // the table format is chosen.
            if (Array.IndexOf(formatList, "Mac-XMTB") != -1)
            {
                hitFormat = "Mac-XMTB";
                hitFormatLabel = "Table(Mac-XMTB)";
            }
            else if (Array.IndexOf(formatList, "Mac-XMFD") != -1)
            {
                hitFormat = "Mac-XMFD";
                hitFormatLabel = "Field(Mac-XMFD)";
            }
            else if (Array.IndexOf(formatList, "Mac-XMSC") != -1)
            {
                hitFormat = "Mac-XMSC";
                hitFormatLabel = "Script(Mac-XMSC)";
            }
            else if (Array.IndexOf(formatList, "Mac-XMSS") != -1)
            {
                hitFormat = "Mac-XMSS";
                hitFormatLabel = "Script Step(Mac-XMSS)";
            }
            else if (Array.IndexOf(formatList, "Mac-XMLO") != -1)
            {
                hitFormat = "Mac-XMLO";
                hitFormatLabel = "Layout Object(Mac-XMLO)";
            }
            else
            {
                hitFormatLabel = "no FileMaker data.";
            }

            labelHitFormat.Content = hitFormatLabel;

            if (hitFormat != "")
            {
                //取得
                System.IO.MemoryStream mems = Clipboard.GetData(hitFormat) as System.IO.MemoryStream;
                long i = 0;

                byte[] w1 = new byte[mems.Length];
                while (i < mems.Length)
                    w1[i++] = Convert.ToByte(mems.ReadByte());

                i = 0;

                // The payload is everything after the 4-byte header; a 10-byte stream gives 6 text
                // bytes.
                byte[] w2 = new byte[w1.Length - 4];
                // The left index is taken before i++ runs, so the right side reads the incremented
                // i: w2[0] gets w1[4], w2[1] gets w1[5].
                while (i < w2.Length)
                    w2[i++] = w1[i + 3];

                getPreview.Text = System.Text.Encoding.UTF8.GetString(w2);

            }

        }


        private void buttonSet_Click(object sender, RoutedEventArgs e)
        {
            if (hitFormat.Length > 0)
            {
                byte[] w1 = System.Text.Encoding.UTF8.GetBytes(getPreview.Text);

                // The header is the payload's byte length as a 4-byte int in machine byte order;
                // "abc" gives 3, so 7 bytes in total.
                byte[] w2 = BitConverter.GetBytes(w1.Length);
                byte[] w3 = new byte[w1.Length + 4];
                Array.Copy(w2, 0, w3, 0, 4);
                Array.Copy(w1, 0, w3, 4, w1.Length);

                System.IO.MemoryStream mems = new System.IO.MemoryStream(w3);
                DataObject ds = new DataObject(hitFormat, mems);
                Clipboard.SetDataObject(ds);
            }
        }
    }
}
