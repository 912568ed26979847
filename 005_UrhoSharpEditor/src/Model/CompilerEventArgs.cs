/*
 * Carries compiler text; only this assembly can create it, and Data exposes it read-only.
 */
namespace UrhoSharpEditor.Model
{
    using System;

    public class CompilerEventArgs : EventArgs
    {
        internal CompilerEventArgs(string data)
        {
            _data = data;
        }
        internal string _data;
        public string Data => _data;
    }
}
