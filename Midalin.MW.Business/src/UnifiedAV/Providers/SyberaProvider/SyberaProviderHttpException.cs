/*
 * Exception for a failed HTTP call to the provider. It keeps the HttpResponseMessage so callers
 * can read its status code and content.
 */
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using System;
using System.Net.Http;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider
{
	public class SyberaProviderHttpException : Exception
	{
		public HttpResponseMessage HttpResponseMessage { get; set; }

		public SyberaProviderHttpException(string errorMessage, HttpResponseMessage response) : base(errorMessage)
		{
			HttpResponseMessage = response;
		}
	}
}
