/*
 * Compilation failure carrying the compiler output and the error list; errors must be non-null,
 * and for 3 errors Message reads "Compilation error(s): 3 total".
 */
namespace UrhoSharpEditor.Model
{
    using System;
    using System.Collections.Generic;

    public class CompilationExeption: Exception
    {
        private readonly IList<string> _errors;
        private readonly string _output;


        public CompilationExeption(string output, IList<string> errors) : base($"Compilation error(s): {errors.Count} total")
        {
            _output = output;
            _errors = errors;
        }

        /// <summary>
        /// Returns only the first error, or the whole output when the list is empty.
        /// </summary>
        public override string ToString()
        {
            if (_errors.Count > 0)
                return _errors[0];

            return _output;
        }
    }
}
