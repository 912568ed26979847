/*
 * Previews a font file by loading a FontFamily from the file's URI and applying it to four text
 * elements. If the font cannot be loaded, the error is logged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for FontView.xaml
    /// </summary>
    public partial class FontView : UserControl
    {
        readonly string _fileName;

        public FontView(string fileName)
        {
            InitializeComponent();

            try
            {
                _fileName = fileName;
                // The family name is taken from the file name. For example, "Anonymous.ttf" gives
                // the family "Anonymous".
                var familyName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                var fontFamily = new FontFamily(new Uri(fileName), familyName);

                _text1.FontFamily = fontFamily;
                _text2.FontFamily = fontFamily;
                _text3.FontFamily = fontFamily;
                _text4.FontFamily = fontFamily;
            }
            catch (Exception exc)
            {
                // Any failure, such as a relative path that Uri rejects, goes to standard error.
                // The text elements then keep their default font.
                Console.Error.WriteLine(exc);
            }
        }
    }
}
