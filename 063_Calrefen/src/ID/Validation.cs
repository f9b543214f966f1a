/*
 * A document item for one validation, read from its properties. The Result and Light setters first
 * check _writeable and fail with AccessDenied otherwise. Fields returns the related list and is
 * null when the validation has none.
 */
using System.Collections.Generic;

namespace Calrefen.ID
{
    public class Validation : DocItem
    {
        public Validation()
        {
        }

        internal Validation(global::System.IntPtr dochandle, PropertyInfo info) : base(dochandle, info)
        {
        }

        internal Validation(global::System.IntPtr dochandle, global::System.IntPtr handle) : base(dochandle, handle)
        {
        }

        public string Description
        {
            get
            {
                return this.GetPropertyString("Description");
            }
        }

        public string Disposition
        {
            get
            {
                return this.GetPropertyString("Disposition");
            }
        }

        public ValidationResult Result
        {
            get
            {
               return (ValidationResult)GetPropertyInt("ResultEnum", (int) ValidationResult.NotChecked);
            }
            set
            {
                // The enum is fully qualified because the Result property hides the Result type
                // inside this class.
                Helper.Assert(_writeable, Calrefen.ID.Result.AccessDenied, "Item not writeable");
                SetProperty("ResultEnum", (int)value);
            }
        }

        public LightSource Light
        {
            get
            {
                // Unknown when LightEnum is missing.
                return (LightSource)GetPropertyInt("LightEnum", (int)LightSource.Unknown);
            }
            set
            {
                Helper.Assert(_writeable, Calrefen.ID.Result.AccessDenied, "Item not writeable");
                SetProperty("LightEnum", (int)value);
            }
        }

        public List Fields
        {
            get
            {
                return GetList("Fields");
            }
        }
    }
}
