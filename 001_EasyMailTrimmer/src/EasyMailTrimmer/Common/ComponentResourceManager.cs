using System;
using System.Globalization;

namespace EasyMailTrimmer.Common
{
    /// <summary>
    /// Applies a form's resources in the language stored in the options, so that a dialog can
    /// switch its language while it is open.
    /// </summary>
    public class ComponentResourceManager : System.ComponentModel.ComponentResourceManager
    {
        // Read once per form build: every control of it is applied in the same language.
        private readonly CultureInfo mCulture = new CultureInfo(PublicClass.GetCurrentCultureLanguage());

        public ComponentResourceManager(Type t) : base(t)
        {
        }

        public new void ApplyResources(object value, string objectName)
        {
            ApplyResources(value, objectName, mCulture);
        }
    }
}
