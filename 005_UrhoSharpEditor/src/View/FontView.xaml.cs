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

        /// <summary>
        /// Loads the font file named by the path and shows four preview sizes of it.
        /// </summary>
        public FontView(string fileName)
        {
            InitializeComponent();

            try
            {
                _fileName = fileName;
                // The file name without extension is used as the family name within the file.
                var familyName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                var amfontFamily = new FontFamily(new Uri(fileName), familyName);

                _text1.FontFamily = amfontFamily;
                _text2.FontFamily = amfontFamily;
                _text3.FontFamily = amfontFamily;
                _text4.FontFamily = amfontFamily;
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
    }
}
