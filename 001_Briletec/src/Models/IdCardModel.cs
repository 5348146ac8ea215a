/*
 * A plain holder of image strings and text fields for an ID card, with no key attribute.
 */
namespace Briletec.Models
{
    public class IdCardModel
    {
        public string LogoImage { get; set; }
        public string FrontImage { get; set; }
        public string BackImage { get; set; }

        public string AssociationCode { get; set; }
        public string Post { get; set; }
        public string LastUpdate { get; set; }
    }
}
