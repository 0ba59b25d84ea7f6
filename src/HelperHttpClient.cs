/*
 * Sends a prepared request through a given HttpClient, optionally with a Bearer token, and turns
 * the response into a result or an exception. The generic overload returns default on 401 and
 * takes the error text from the "errore" key. The non-generic overload throws on 401 and takes the
 * error text from "message". Both dispose the response in finally, after its body has been read.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace JalriVia.PlataformaIDI.Infrastructure.Service
{
    public static class HelperHttpClient
    {
        public static async Task<T> SendRequest<T>(HttpClient httpClient, HttpRequestMessage request, string token = null)
        {
	        // A token replaces any Authorization value already on the request.
	        if (token != null)
		        request.Headers.Authorization =
			        new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
	        
			var response = await httpClient.SendAsync(request);

	        try
	        {
		        // A 401 reaches the caller as null for reference types or zero for value types,
		        // not as an exception.
		        if (response.StatusCode == HttpStatusCode.Unauthorized) return default;

		        if (!response.IsSuccessStatusCode)
		        {
			        var errorDictionary =
				        await response.Content.ReadFromJsonAsync<System.Collections.Generic.Dictionary<string, string>>();
			        throw new Exception(errorDictionary["errore"]);
		        }
		        
		        return await WrapperApiResponse<T>(response);
	        }
	        finally
	        {
		        response.Dispose();

	        }
        }
        
        
        public static async Task SendRequest(HttpClient httpClient, HttpRequestMessage request, string token = null)
        {
	        if (token != null)
		        request.Headers.Authorization =
			        new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

	        var response = await httpClient.SendAsync(request);

	        try
	        {
		        if (response.StatusCode == HttpStatusCode.Unauthorized) throw new Exception("Unauthorized") ;

		        if (!response.IsSuccessStatusCode)
		        {
			        var errorDictionary =
				        await response.Content.ReadFromJsonAsync<System.Collections.Generic.Dictionary<string, string>>();
			        throw new Exception(errorDictionary["message"]);
		        }
	        }
	        finally
	        {
		        response.Dispose();

	        }
        }

        public static async Task<T> WrapperApiResponse<T>(HttpResponseMessage response)
        {
	        // When T is string, the raw body is returned unparsed and passed through dynamic to
	        // fit the generic return type; any other T is deserialized from JSON.
	        if (typeof(T) == typeof(string))
	        {
		        dynamic responseText = await response.Content.ReadAsStringAsync();
		        return responseText;
	        }
	        else
	        {
		        return await response.Content.ReadFromJsonAsync<T>();
	        }
        }
    }
}
