/*
 * Calls the app's HTTP API. Each Get method builds a query URL on Constants.BaseAppUrl, fetches
 * text through GetData and deserializes the JSON into model objects with Json.NET. Each Post
 * method serializes a model and sends it as a JSON body. Every call builds a new HttpClient
 * carrying Basic authorization and an X-ApiKey header. Failures are recorded through
 * ExceptionRepository and turned into fallback values, such as empty lists, a new object, a
 * message string or Stream.Null, so callers must inspect results rather than catch exceptions.
 * GetFullMenu also stores the menu in StaticData.AllMenuItems.
 */
using Briletec.Helper;
using Briletec.Local_Data;
using Briletec.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Briletec.WebLayer
{
    public class Webservice
    {
       /// <summary>
       /// This is the shared error store. Most catch blocks here, GetData included, record the
       /// exception through it before returning a fallback.
       /// </summary>
       private ExceptionRepository _excpRep;
        public Webservice()
        {
            _excpRep = new ExceptionRepository();
        }
        /// <summary>
        /// Returns the passes for one ITS id. When GetData fails it returns the exception message,
        /// which is normally not valid JSON. Deserializing it then throws, and the catch logs a
        /// second entry and returns an empty list. A JSON null body comes back as null, not as an
        /// empty list.
        /// </summary>
        public async Task<List<Pass>> GetAllPasses(string ITSId)
        {
            try
            {
               
                var jsonstring = await GetData(Constants.BaseAppUrl + "GetPass/GetPasses?ITSId=" + ITSId);
                return JsonConvert.DeserializeObject<List<Pass>>(jsonstring);
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetPassWebService");
                return new List<Pass>();

            }
            
        }
        /// <summary>
        /// Besides returning the menu, this stores it in StaticData.AllMenuItems for other code to
        /// read.
        /// </summary>
        public async Task<List<tblmobilemenu>> GetFullMenu(int ItsNo)
        {
            try
            {
                var jsonstring = await GetData(Constants.BaseAppUrl + "Settings/GetMobileMenuV2?ITSId=" + ItsNo);
                var allItems = JsonConvert.DeserializeObject<List<tblmobilemenu>>(jsonstring);
                StaticData.AllMenuItems = new List<tblmobilemenu>();
                // This is reached only after deserialization succeeded. If deserialization throws,
                // the previous StaticData.AllMenuItems stays in place. A JSON null body sets the
                // shared list to null.
                StaticData.AllMenuItems = allItems;
                return allItems;

            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetFullMenuWebService");
                return new List<tblmobilemenu>();
            }

        }
        /// <summary>
        /// Uses the same fetch and deserialize steps as GetAllPasses, with the same empty-list
        /// fallback.
        /// </summary>
        public async Task<List<ServiceRequestCategory>> GetSRCategories(int ITSId)
        {
            try
            {

                var jsonstring = await GetData(Constants.BaseAppUrl + "ServiceRequest/getCategoriesSR?ITSId="+ITSId);
                return JsonConvert.DeserializeObject<List<ServiceRequestCategory>>(jsonstring);
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetServiceRequestCategory");
                return new List<ServiceRequestCategory>();
            }

        }
        /// <summary>
        /// The venue list is requested without any query parameters.
        /// </summary>
        public async Task<List<Venues>> GetVenues()
        {
            try
            {
                var jsonstring = await GetData(Constants.BaseAppUrl + "ServiceRequest/GetVenues");
                return JsonConvert.DeserializeObject<List<Venues>>(jsonstring);
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetServiceRequestCategory");
                return new List<Venues>();
            }

        }
        public async Task<List<NotificationModel>> GetNotifications(int itsid)
        {
            try
            {
                var jsonstring = await GetData(Constants.BaseAppUrl + "Notifications/GetAllNotificationsByITSId?ITSid=" + itsid);
                return JsonConvert.DeserializeObject<List<NotificationModel>>(jsonstring);
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetNotificationService");
                return new List<NotificationModel>();
            }

        }
        /// <summary>
        /// Sends the push token and key as query parameters on a GET request and returns the
        /// server's reply as text.
        /// </summary>
        public async Task<string> RegisterFirebaseKey(int itsid, string token,string UniqueKey)
        {
            try
            {
                var jsonstring = await GetData(Constants.BaseAppUrl + "Notifications/InsertFirebaseKey?ITSid=" + itsid + "&FirebaseKey=" + token+ "&OS="+ UniqueKey);

                // The untyped deserialize yields a Json.NET token, and for a JSON string reply
                // ToString gives the bare text. A JSON null reply makes ToString throw, so the
                // method returns that exception's message instead.
                return JsonConvert.DeserializeObject(jsonstring).ToString();
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "registerfirebasekey");
                // Callers get either the server reply or an exception message, both as plain
                // strings, with nothing else to tell them apart.
                return e.Message;
            }

        }
        public async Task<List<ComplaintModel>> GetComplaintsbyITS(int ITSId)
        {
            try
            {
                // With ITSId 123 the path becomes ServiceRequest/GetComplaintsByITS?ITSId=123.
                var jsonString = await GetData(Constants.BaseAppUrl + $"ServiceRequest/GetComplaintsByITS?ITSId={ITSId}");
                return JsonConvert.DeserializeObject<List<ComplaintModel>>(jsonString);
            }
            catch (Exception ex)
            {
                _excpRep.AddException(ex, "GetComplaintsbyITS");
                return new List<ComplaintModel>();
            }
        }

        public async Task<List<ComplaintTrailResponse>> GetComplaintTrailByComplaintId(int ComplaintId)
        {
            try
            {
                var jsonstring = await GetData(Constants.BaseAppUrl + "ServiceRequest/GetComplaintTrailById?ComplaintId=" + ComplaintId);
                return JsonConvert.DeserializeObject<List<ComplaintTrailResponse>>(jsonstring);
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetComplaintTrails");
                return new List<ComplaintTrailResponse>();
            }
        }

        /// <summary>
        /// On failure this returns a new ITSProfile rather than null, so callers get an object
        /// holding default field values.
        /// </summary>
        public async Task<ITSProfile> GetProfile(string ITSNo)
        {
            try
            {
                return JsonConvert.DeserializeObject<ITSProfile>(await GetData(Constants.BaseAppUrl + "Profile/GetITSProfile?ITSId=" + ITSNo));
            }
            catch (Exception e)
            {
                // This local repository shadows the field. The entry is tagged with the same text
                // used by GetMiqaatContacts, GetDocuments, GetDashboarddata, GetPictureFromURL,
                // getip and GetPDFStream.
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                return new ITSProfile();
            }
        }
        public async Task<List<MiqaatContacts>> GetMiqaatContacts()
        {
            try
            {
                return JsonConvert.DeserializeObject<List<MiqaatContacts>>(await GetData(Constants.BaseAppUrl + "Settings/GetMiqaatContacts"));
            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                return new List<MiqaatContacts>();
            }
        }
        /// <summary>
        /// AppId is written in the default Guid format, 32 hex digits in hyphenated groups.
        /// </summary>
        public async Task<List<MobileSettings>> GetSettings(int ITSId, Guid AppId)
        {
            try
            {
                // Any failure is logged and yields an empty list.
                return JsonConvert.DeserializeObject<List<MobileSettings>>(await GetData(Constants.BaseAppUrl + "Settings/GetAllMobileSettings?ITSId=" + ITSId.ToString() + "&AppId=" + AppId.ToString()));
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetSettings");
                return new List<MobileSettings>();
            }
        }
        public async Task<List<IdCardModel>> GetMyIdCards(int ITSId)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<IdCardModel>>(await GetData(Constants.BaseAppUrl + "IdCard/GetMyIdCards?ITSId=" + ITSId.ToString()));
            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "GetMyIdCards");
                return new List<IdCardModel>();
            }
        }
        /// <summary>
        /// ITSNo is a string and is appended to the query as is.
        /// </summary>
        public async Task<List<DocumentModel>> GetDocuments(string ITSNo)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<DocumentModel>>(await GetData(Constants.BaseAppUrl + "Documents/GetDocuments_Featured?ITSId=" + ITSNo));
            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                return new List<DocumentModel>();
            }
        }
        /// <summary>
        /// This method is async void, so callers can neither await it nor tell when it finishes.
        /// </summary>
        public async void GetDashboarddata()
        {
            try
            {
                JsonConvert.DeserializeObject("");
             
            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
            }
        }
        /// <summary>
        /// Shared GET helper for the methods above. GetStringAsync throws on a non-success status,
        /// so the catch turns both network and HTTP errors into the returned exception message.
        /// Callers can only tell that text from a real body when parsing it fails.
        /// </summary>
        public async Task<string> GetData(string url)
        {
            try
            {   
                    // A new client with its own headers is built for each call, so the headers set
                    // here belong to this request only.
                    HttpClient _httpClient1 = new HttpClient();
                    // Basic authorization sends the ASCII bytes of name:password, Base64-encoded.
                    var byteArray = Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>");
                    _httpClient1.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                    _httpClient1.DefaultRequestHeaders.Add("Accept", "application/json");
                    _httpClient1.DefaultRequestHeaders.Add("X-ApiKey", "<API_KEY>");
                    var result = await _httpClient1.GetStringAsync(url);

                    return result;
            }
            catch (Exception e)
            {
                
                _excpRep.AddException(e, "Common HTTPCLient function to getdata");

                return e.Message;
            }
        }
        /// <summary>
        /// Posts the complaint as JSON and returns "Success" for a 2xx status. For other statuses
        /// it returns the status name, so 500 gives "InternalServerError", and a code not in
        /// HttpStatusCode gives its number. The response body is not read.
        /// </summary>
        public async Task<string> PostServiceRequest(InsertComplaint _complaint)
        {
            try
            {   

                    HttpClient _httpClient1 = new HttpClient();
                    var byteArray = Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>");
                    _httpClient1.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                    _httpClient1.DefaultRequestHeaders.Add("Accept", "application/json");
                    _httpClient1.DefaultRequestHeaders.Add("X-ApiKey", "<API_KEY>");

                    var serializeObject = JsonConvert.SerializeObject(_complaint);
                    // UnicodeEncoding.UTF8 is the static Encoding.UTF8 reached through a derived
                    // class, so the body is sent as UTF-8, not UTF-16.
                    var jsoncontent = new StringContent(serializeObject, UnicodeEncoding.UTF8, "application/json");
                    var Response = await _httpClient1.PostAsync(Constants.BaseAppUrl + "ServiceRequest/PostServiceRequest", jsoncontent);
                    if(Response.IsSuccessStatusCode)
                    {
                        return "Success";
                    }
                    else
                    {
                        return Response.StatusCode.ToString();
                    }
                    
            }
            catch (Exception e)
            {
                // An exception, such as a failed connection, comes back as its message, so callers
                // must compare the result against "Success".
                _excpRep.AddException(e, "Posting service request");

                return e.Message;
            }
        }
        /// <summary>
        /// Returns results the same way as PostServiceRequest and posts the whole list as one JSON
        /// array.
        /// </summary>
        public async Task<string> PostErrorLogs(List<ExceptionModel> _exceptions)
        {
            try
            {

                HttpClient _httpClient1 = new HttpClient();
                var byteArray = Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>");
                _httpClient1.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                _httpClient1.DefaultRequestHeaders.Add("Accept", "application/json");
                _httpClient1.DefaultRequestHeaders.Add("X-ApiKey", "<API_KEY>");

                var serializeObject = JsonConvert.SerializeObject(_exceptions);
                var jsoncontent = new StringContent(serializeObject, UnicodeEncoding.UTF8, "application/json");
                var Response = await _httpClient1.PostAsync(Constants.BaseAppUrl + "ErrorLog/PostErrorLogs", jsoncontent);
                if (Response.IsSuccessStatusCode)
                {
                    return "Success";
                }
                else
                {
                    return Response.StatusCode.ToString();
                }

            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "Posting service request");

                return e.Message;
            }
        }
        /// <summary>
        /// Returns results the same way as PostServiceRequest, for a single complaint trail entry.
        /// </summary>
        public async Task<string> PostTrailMessage(ComplaintTrailInsert trail)
        {
            try
            {

                HttpClient _httpClient1 = new HttpClient();
                var byteArray = Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>");
                _httpClient1.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                _httpClient1.DefaultRequestHeaders.Add("Accept", "application/json");
                _httpClient1.DefaultRequestHeaders.Add("X-ApiKey", "<API_KEY>");

                var serializeObject = JsonConvert.SerializeObject(trail);
                var jsoncontent = new StringContent(serializeObject, UnicodeEncoding.UTF8, "application/json");
                var Response = await _httpClient1.PostAsync(Constants.BaseAppUrl + "ServiceRequest/PostComplaintTrail", jsoncontent);
                if (Response.IsSuccessStatusCode)
                {
                    return "Success";
                }
                else
                {
                    return Response.StatusCode.ToString();
                }

            }
            catch (Exception e)
            {

                _excpRep.AddException(e, "Posting service request");

                return e.Message;
            }
        }
        /// <summary>
        /// Unlike the other posts, this returns the body together with a code: 200 on success, 404
        /// for Not Found and 400 for any other failure status. A 401 or a 500 therefore both appear
        /// as 400.
        /// </summary>
        public async Task<ResponseHelper> PostLogin(LoginRequest _login)
        {
            try
            {
                ResponseHelper responseHelper = new ResponseHelper();
                    HttpClient _httpClient1 = new HttpClient();
                    var byteArray = Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>");
                    _httpClient1.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
                    _httpClient1.DefaultRequestHeaders.Add("Accept", "application/json");
                    _httpClient1.DefaultRequestHeaders.Add("X-ApiKey", "<API_KEY>");

                    var serializeObject = JsonConvert.SerializeObject(_login);
                    var jsoncontent = new StringContent(serializeObject, UnicodeEncoding.UTF8, "application/json");
                    var Response =  await _httpClient1.PostAsync(Constants.BaseAppUrl + "Profile/Login", jsoncontent);
                    if (Response.IsSuccessStatusCode)
                    {
                        var result = await Response.Content.ReadAsStringAsync();
                        responseHelper.Data = result;
                        responseHelper.StatusCode = 200;
                        return responseHelper;
                    }
                    else
                    {
                        // The error body is kept so callers can show the server's own message.
                        responseHelper.Data = await Response.Content.ReadAsStringAsync(); ;

                        if (Response.StatusCode == HttpStatusCode.NotFound)
                        {
                            responseHelper.StatusCode = 404;
                        }
                        else
                        {
                            responseHelper.StatusCode = 400;
                        }
                        return responseHelper;
                    }

            }
            catch (Exception e)
            {
                _excpRep.AddException(e, "Posting login request");
                // GetHashCode on the enum yields its underlying value, so StatusCode is 400 here
                // too, with the exception message as Data.
                var returnobj = new ResponseHelper()
                {
                    StatusCode = HttpStatusCode.BadRequest.GetHashCode(),
                    Data = e.Message
                };
                return returnobj;

            }
        }
        /// <summary>
        /// Downloads the file at url and returns it Base64-encoded. Every 3 bytes become 4
        /// characters, so a 300-byte image gives 400 characters.
        /// </summary>
        public async Task<string> GetPictureFromURL(string url)
        {
            try
            {
                var httpClient = new HttpClient();
                // A null or malformed url throws here and falls into the catch.
                var uri = new Uri(url);
                // An error status throws, so an error page is never encoded as the image.
                var response = await httpClient.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                var content = await response.Content.ReadAsByteArrayAsync();
                string base64 = Convert.ToBase64String(content);


                return base64;

            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                // Callers must check for this marker text before decoding the result as an image.
                return "no data available";
            }
        }

        /// <summary>
        /// Fetches a remote check-ip page without checking the response status, then takes the
        /// first dotted-quad match in the body.
        /// </summary>
        public async Task<String> getip()
        {
            try
            {
                var httpClient = new HttpClient();
                var uri = new Uri("http://checkip.dyndns.org/");
                var response = await httpClient.GetAsync(uri);
                var content = await response.Content.ReadAsStringAsync();
                // Each group allows 1 to 3 digits, so the pattern doesn't limit values to 0
                // through 255. With no match, indexing [0] throws and the catch returns the marker
                // text.
                string ip = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Matches(content)[0].ToString();

                return ip;

            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                return "no data available";
            }
        }
        /// <summary>
        /// On success the caller receives the live response stream and is responsible for disposing
        /// of it.
        /// </summary>
        public async Task<System.IO.Stream> GetPDFStream(string url)
        {
            try
            {
                var httpClient = new HttpClient();
                var uri = new Uri(url);
                var response = await httpClient.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                var content = await response.Content.ReadAsStreamAsync();
                

                return content;

            }
            catch (Exception e)
            {
                ExceptionRepository _excpRep = new ExceptionRepository();
                _excpRep.AddException(e, "Loading dashboard data outer loop");
                // Stream.Null reads as zero bytes, so an empty read is how a caller sees a
                // failure.
                return System.IO.Stream.Null;
            }
        }



    }
}
