using SQLite;

namespace Briletec.Models
{
    /// <summary>
    /// Local record of a service call's result. Id has no [PrimaryKey] attribute.
    /// </summary>
    public class ServiceFeedbackLocal
    {
        public ServiceFeedbackLocal()
        {

        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the ITSID.
        /// </summary>
        /// <value>The ITSID.</value>
        public string ITSid { get; set; }

        /// <summary>
        /// Gets or sets the service response message.
        /// </summary>
        /// <value>The service response message.</value>
        public string ServiceResponseMessage { get; set; }
        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>The status code.</value>
        public int StatusCode { get; set; }
        /// <summary>
        /// Gets or sets the exception message.
        /// </summary>
        /// <value>The exception message.</value>
        public string ExceptionMessage { get; set; }
        /// <summary>
        /// Gets or sets the request module.
        /// </summary>
        /// <value>The request module.</value>
        public string RequestModule { get; set; }
    }
}
