/*
 * Holds the Field given to the internal constructor; read-only outside.
 */
namespace Calrefen.ID {
	public class NewFieldEventArgs {

		public Field Field {
			get; private set;
		}

		internal NewFieldEventArgs(Field field) {
			this.Field = field;
		}

	}
}
