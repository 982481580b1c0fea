/*
 * Holds the SAML 2.0 binding URNs and two variable-name constants, and turns an app-relative path
 * into an absolute URL for a Web Forms page.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web.UI;

namespace SelreLio
{
    public class SamlBindingURISchema
    {
        public const string HTTPRedirect = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";
        public const string HTTPPost = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST";
        public const string HTTPArtifact = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Artifact";
    }

    public class SSOUtil
    {
        public const string BindingVarName = "binding";
        public const string ErrorVarName = "error";
        public static string GetAbsoluteUrl(Page page, string relativeUrl)
        {
            // ResolveUrl expands the "~/" form; the result is then resolved against the current
            // request URL, so the scheme, host and port come from that request.
            return new Uri(page.Request.Url, page.ResolveUrl(relativeUrl)).ToString();
        }
    }
}
