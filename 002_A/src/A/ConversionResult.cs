/*
 * Holds the success flag and error message that a conversion returns to its caller.
 */
namespace A
{
	public class ConversionResult
	{
		public bool Success
		{
			get
			{
				return this.success;
			}
			set
			{
				this.success = value;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return this.errorMessage;
			}
			set
			{
				this.errorMessage = value;
			}
		}

		private bool success;

		private string errorMessage;
	}
}
