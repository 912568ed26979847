// Stand-in of Android.Net.Uri: the address as given.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            // Accepts null, unlike Android, which throws NullPointerException.
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
