/*
 * Pairs a document category name with the URL of its featured image.
 */
namespace Briletec.Models
{
    public class DocumentFeaturedCategoryModel 
    {

        public string DocumentCategoryName { get; set; }
        public string FeaturedImageUrl { get; set; }
    }
}
