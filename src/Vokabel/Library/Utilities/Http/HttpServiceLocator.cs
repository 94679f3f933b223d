/*
 * Gives the names of the service actions as constants and resolves two service URIs from a remote
 * locator. The locator's JSON is downloaded on the first call to either getter and kept in a
 * static field. Every later call, from either getter, reads the cached fields without a new
 * request.
 */
using com.minera.Mvvm.Utilities.Json;
using com.minera.Mvvm.Utilities.Uri;
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace com.minera.Mvvm.Vokabel.Library.Utilities.Http
{
    public class HttpServiceLocator
    {
        /// <summary>
        /// Null until the first download completes, and shared by both URI getters.
        /// </summary>
        static VokabelServiceLocatorData FetchedData;

        public static async Task<string> GetCheckVersionUriAsync()
        {
            await EnsureHasFetchedData();

            return FetchedData.CheckVersionUri;
        }

        public static async Task<string> GetExampleDownloadUriAsync()
        {
            await EnsureHasFetchedData();

            return FetchedData.ExampleDownloadUri;
        }

        public static string CheckVersionAction
        {
            get
            {
                return @"CheckVersion";
            }
        }

        public static string IsVersionSupportedAction
        {
            get
            {
                return @"IsVersionSupported";
            }
        }

        public static string GetExampleBooksAction
        {
            get
            {
                return @"GetExampleBooks";
            }
        }

        public static string GetExampleBookAction
        {
            get
            {
                return @"GetExampleBook";
            }
        }

        static async Task EnsureHasFetchedData()
        {
            // Once data has been fetched, the method returns at once, so the locator is requested
            // only until the first download succeeds.
            if (FetchedData != null)
            {
                return;
            }

            UriQueryBuilder builder = new UriQueryBuilder("http://www.vocabulary-services.example/services/servicelocator/vokabel/services");

            // Deserializes the response into VokabelServiceLocatorData. The second argument is
            // passed as null.
            FetchedData = await HttpHelper.DownloadJsonObjectAsync<VokabelServiceLocatorData>(builder, null);
        }

        /// <summary>
        /// Data contract type for the locator response. Neither DataMember sets a Name, so each
        /// contract member name equals its property name.
        /// </summary>
        [DataContract]
        class VokabelServiceLocatorData
        {
            [DataMember]
            public string CheckVersionUri { get; set; }
            [DataMember]
            public string ExampleDownloadUri { get; set; }
        }
    }
}
