/*
 * An asset tree leaf standing for a caught exception, shown with the exception's message as its
 * name.
 */
using System;

namespace UrhoSharpEditor.ViewModel
{
	public class ExceptionViewModel : AbstractAssetViewModel
	{
		private readonly Exception _exception;

		public ExceptionViewModel(Exception exception)
		{
			_exception = exception;
		}

		public override string Name => _exception.Message;
	}
}
