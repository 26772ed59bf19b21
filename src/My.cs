/*
 * Gives short access to the application's resources, through an empty sealed subclass, and to the
 * default settings.
 */
namespace Notify2
{
    internal class My
    {
        public sealed class Resources : Notify2.Properties.Resources
        {
        }

        public static Notify2.Properties.Settings Settings
        {
            get
            {
                return Notify2.Properties.Settings.Default;
            }
        }
    }
}
