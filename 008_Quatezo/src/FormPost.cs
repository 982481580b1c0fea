/*
 * Builds an HTML page whose form posts a set of name/value pairs to a URL as soon as the page
 * loads, and writes that page to a stream or HTTP response. Add fills the parameter dictionary.
 * ToString HTML-attribute-encodes every key, value and the URL, then merges them into the
 * template. Write renders through ToString, traces the page when listeners exist, then writes it
 * out. The template is static, so changing FormHtmlTemplate affects every later form in the
 * process.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Quatezo.Diagnostics;

internal class FormPost
{
    private string url;
    private IDictionary<string, string> parameters = new Dictionary<string, string>();

    /// <summary>
    /// Placeholder {0} receives the encoded action URL and {1} the hidden inputs; since it passes
    /// through AppendFormat, any literal brace added to a replacement template must be doubled.
    /// </summary>
    private static string formHtmlTemplate = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><body onload=\"document.forms.theform.submit()\"><noscript><p>" +
        "Please press the Continue button to proceed.</p></noscript><form id=\"theform\" action=\"{0}\" method=\"post\"><div>{1}</div><noscript>" +
        "<div><input type=\"submit\" value=\"Continue\"/></div></noscript></form></body></html>";

    public void Add(string name, string value)
    {
        // With the default Dictionary, a repeated name throws ArgumentException instead of
        // overwriting the earlier value.
        parameters.Add(name, value);
    }

    public override string ToString()
    {
        var parameters = new StringBuilder();
        // Field order follows the dictionary's enumeration order, which the dictionary does not
        // promise to match insertion order.
        foreach (string key in this.parameters.Keys)
        {
            var value = this.parameters[key];
            parameters.AppendFormat("<input type=\"hidden\" name=\"{0}\" value=\"{1}\"/>", HttpUtility.HtmlAttributeEncode(key), HttpUtility.HtmlAttributeEncode(value));
        }

        var form = new StringBuilder();
        form.AppendFormat(formHtmlTemplate, HttpUtility.HtmlAttributeEncode(url), parameters);
        return form.ToString();
    }

    public void Write(Stream stream)
    {
        var html = ToString();

        // The check means the page is only joined into a trace string when someone is listening.
        if (XTrace.HasListeners())
        {
            Quatezo.Saml.Utility.Trace("SAML form to POST: " + html);
        }

        // The writer is flushed but not disposed, which leaves the caller's stream open; it uses
        // StreamWriter's default UTF-8 encoding.
        var streamWriter = new StreamWriter(stream);
        streamWriter.Write(html);
        streamWriter.Flush();
    }

    public void Write(HttpResponse response)
    {
        Write(response.OutputStream);
    }

    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    public IDictionary<string, string> Parameters
    {
        get { return parameters; }
        set { parameters = value; }
    }

    public static string FormHtmlTemplate
    {
        get { return formHtmlTemplate; }
        set { formHtmlTemplate = value; }
    }
}
