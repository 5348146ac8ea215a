/*
 * Checks DataManager's rules directly against SQLite without starting the app: one shared instance
 * per type, replace by key for the profile, DeleteAll emptying the table, and rows it writes being
 * visible to DocumentRepository through the same database file. xUnit runs the constructor before
 * each test, so every test gets a new data folder and freshly created tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Xunit;

namespace Briletec.Tests
{
    /// <summary>The rules that DataManager keeps for its callers (profile, documents, favourites).</summary>
    public class DataManagerTests
    {
        public DataManagerTests()
        {
            // XDG_DATA_HOME points the database at a new temp folder, so no rows carry over from
            // one test to the next.
            var folder = Path.Combine(Path.GetTempPath(), "briletec-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            StaticData.InitDatabaseTables(StaticData.DataBaseTypes);
        }

        [Fact]
        public void ProfileIsKeptOncePerMemberAndGoneAfterDeleteAll()
        {
            var profiles = DataManager<ITSProfile>.Instance;
            Assert.Same(profiles, DataManager<ITSProfile>.Instance);
            Assert.Null(profiles.Get());
            profiles.InsertOrReplace(new ITSProfile { ITSNo = 5, Name = "First" });
            // Inserting the same ITSNo twice replaces the first row, leaving one row named Second.
            profiles.InsertOrReplace(new ITSProfile { ITSNo = 5, Name = "Second" });
            Assert.Equal("Second", Assert.Single(profiles.GetAll()).Name);
            profiles.DeleteAll();
            Assert.Null(profiles.Get());
        }

        [Fact]
        public void DocumentsWrittenHereAreReadByTheRepository()
        {
            DataManager<DocumentModel>.Instance.InsertAll(new List<DocumentModel>
            {
                new DocumentModel { DocumentDisplayName = "Daily Dua", DocumentCategoryName = "Duas" },
                new DocumentModel { DocumentDisplayName = "Majlis Notes", DocumentCategoryName = "Bayaan" }
            });
            // .Result blocks on the async read, and the expected order is the order of insertion.
            var stored = new DocumentRepository().GetAllDocumentsAsync().Result;
            Assert.Equal(new[] { "Daily Dua", "Majlis Notes" }, stored.ConvertAll(d => d.DocumentDisplayName));
            Assert.Equal(Constants.DatabasePath, DataManager<DocumentModel>.Instance.GetConnection().DatabasePath);
        }
    }
}
