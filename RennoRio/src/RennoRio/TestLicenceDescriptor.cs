/*
 * Holds four settable string properties; the parameterless constructor leaves each null.
 */
namespace RennoRio
{
    public class TestLicenceDescriptor
    {
        public TestLicenceDescriptor()
        {
        }

        public string Util { get; set; }
        public string Site { get; set; }
        public string Appl { get; set; }
        public string Sha1 { get; set; }
    }
}
