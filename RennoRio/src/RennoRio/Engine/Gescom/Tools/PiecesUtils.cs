/*
 * Declares a nature enum and the pairing of an unlink mode with a description, used when unlinking
 * related documents.
 */
using Mercator;
using PelnoVik;

namespace RennoRio.Engine.Gescom.Tools
{
    public enum NatureEnum { INVENT, TRANSF_DEP }

    /// <summary>
    /// enum used when unlinking related docs
    /// </summary>
    internal enum UnlinkDocEnum { Initial, All }

    internal class UnlinkDocDescriptor
    {
        internal UnlinkDocEnum UnlinkMode;
        internal string Description;

        internal UnlinkDocDescriptor(UnlinkDocEnum unlinkMode, string description)
        {
            UnlinkMode = unlinkMode;
            Description = description;
        }
    }
}
