/*
 * Holds the Validation given to the internal constructor; read-only outside.
 */
namespace Calrefen.ID {
	public class NewValidationEventArgs {

		public Validation Validation {
			get; private set;
		}

		internal NewValidationEventArgs(Validation validation) {
			this.Validation = validation;
		}

	}
}
