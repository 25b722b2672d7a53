/*
 * Pairs a name with an optional descriptor. Both are set only through the constructors and are
 * exposed read-only.
 */
using RennoRio.Forms.Param.ParamClasses;

namespace Dialogs2
{
    internal class ParamEntry
    {
        private string name;
        private OtherParamsDescriptorExternalAccounting descriptor;

        /// <summary>
        /// With this constructor, descriptor stays null, so readers of Descriptor must allow for
        /// null.
        /// </summary>
        public ParamEntry(string name)
        {
            this.name = name;
        }

        public ParamEntry(string name, OtherParamsDescriptorExternalAccounting descriptor)
        {
            this.name = name;
            this.descriptor = descriptor;
        }

        internal string Name
        {
            get { return name; }
        }

        internal OtherParamsDescriptorExternalAccounting Descriptor
        {
            get { return descriptor; }
        }
    }
}
