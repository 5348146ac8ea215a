/*
 * Document data shapes. DocumentModel is the stored metadata row keyed by display name,
 * DocumentsLocal holds a document's content under the same name, and the remaining classes are
 * list and favourite shapes built from similar fields.
 */
using System;
using System.Collections.ObjectModel;
using SQLite;
using Xamarin.Forms;

namespace Briletec.Models
{
    public class DocumentModel
    {
        /// <summary>
        /// DocumentRepository matches this key against DocumentsLocal.DocName to find a document's
        /// content.
        /// </summary>
        [PrimaryKey]
        public string DocumentDisplayName { get; set; }
        public string DocumentFileURL { get; set; }
        public string DocumentType { get; set; }
        /// <summary>
        /// DocumentRepository compares this with the current time minus DocumentExpiry days to pick
        /// documents for deletion.
        /// </summary>
        public DateTime LastVisitedDatetime { get; set; }
        public string DocumentCategoryName { get; set; }

        public string AudioFileUrl { get; set; }
        public bool isaudioavailable { get; set; }
        public string DocumentImageURL { get; set; }

        public bool? isFeatured { get; set; }
        public bool? isFeaturedCategory { get; set; }

        public string FeaturedImageUrl { get; set; }

    }

    public class DocumentFavouriteModel
    {
        [PrimaryKey]
        public string DocumentName { get; set; }
        public string DocumentCategoryName { get; set; }
        public bool isFeatured { get; set; }
    }

    

    /// <summary>
    /// An observable list of documents carrying two label strings, so one instance can stand for a
    /// titled group.
    /// </summary>
    public class groupingdocmodel : ObservableCollection<DocumentModel>
    {
        public string LongName { get; set; }
        public string ShortName { get; set; }
    }


    public class DocumentModelListView
    {
        [PrimaryKey]
        public string DocumentDisplayName { get; set; }
        public string DocumentFileURL { get; set; }
        public string DocumentType { get; set; }
        public DateTime LastVisitedDatetime { get; set; }
        public string DocumentCategoryName { get; set; }
        /// <summary>
        /// This is a read-only alias of DocumentCategoryName, so ordering by NameSort orders by
        /// category.
        /// </summary>
        public string NameSort { get => DocumentCategoryName; }
    }

    /// <summary>
    /// A document's kept content, keyed by DocName, so DeleteAsync removes the copy of that name.
    /// </summary>
    public class DocumentsLocal
    {
        [PrimaryKey]
        public string DocName { get; set; }
        public string DocStream { get; set; }
        public DateTime LastUpdatedOn { get; set; }

    }

}
