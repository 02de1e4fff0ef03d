namespace LANRITOR.Sdk.Presentation.Strings {
	/// <summary>
	/// Definition of a simple non-Multilingual String where no translations are required
	/// </summary>
	public sealed class SimpleString: IDisplaytext {
		/// <summary>
		/// string holder
		/// </summary>
		private string _value;

		/// <inheritDoc/>
		public string Text {
			// Returns the constructor string unchanged, with no translation lookup; a null passed
			// in comes back as null.
			get { return _value; }
		}

		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="str"></param>
		public SimpleString (string str) {
			//assign the instance variable the string from the parameter
			_value = str;
		}
	}
}
