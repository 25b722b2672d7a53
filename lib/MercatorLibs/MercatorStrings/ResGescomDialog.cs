using System.Resources;

namespace MercatorStrings
{
    /// <summary>
    /// Texts of the Gescom dialogs, read from this class's text resource; that resource is not
    /// shipped, so each text reads as null.
    /// </summary>
    public static class ResGescomDialog
    {
        private static readonly ResourceManager Manager = new ResourceManager(typeof(ResGescomDialog));

        public static string GetString(string name)
        {
            try
            {
                return Manager.GetString(name);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
