/*
 * Sends GETs and form posts through HttpWebRequest with one cookie container, so the ASP.NET
 * session, and what the pages keep in it, lasts across calls. Get fixes the page that PostBack
 * posts to and Download resolves against, so it must come first. PostBack rebuilds the form with
 * regular expressions over Html and then replaces Html with the answer, so each call posts the
 * page the previous call returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

// A browser session against the running site (test.sh starts it): keeps the cookies and the
// last page, and posts that page's form back with the values a browser would send.
class Site
{
    /// <summary>
    /// SITE_URL, when set, points the tests at another host.
    /// </summary>
    static readonly Uri Root = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");
    readonly CookieContainer cookies = new CookieContainer();
    Uri page;
    public string Html;

    public string Get(string path)
    {
        page = new Uri(Root, path);
        return Html = Encoding.UTF8.GetString(Send(page, null, out _));
    }

    // Posts the form with its hidden fields, text inputs, checked radios and selected options,
    // then the given name/value pairs over them.
    public string PostBack(params string[] nameValues)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
        {
            string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type");
            // Checkboxes and radios count only when checked, and submit buttons never do, so a
            // button must be named in the pairs, as with Button1 and Send.
            if (name != null && (type == "hidden" || type == "text" || input.Value.Contains("checked=\"checked\"")))
                form[name] = Attribute(input.Value, "value") ?? "";
        }
        foreach (Match area in Regex.Matches(Html, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            form[HttpUtility.HtmlDecode(area.Groups[1].Value)] = HttpUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
        foreach (Match select in Regex.Matches(Html, "<select [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // With no selected option, the first one is sent, as a browser does for a
            // single-choice list; a list with no option posts an empty value.
            Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" [^>]*>");
            if (!option.Success)
                option = Regex.Match(select.Groups[2].Value, "<option [^>]*>");
            form[HttpUtility.HtmlDecode(select.Groups[1].Value)] = Attribute(option.Value, "value");
        }
        // Pairs come as name, value; an odd count throws IndexOutOfRangeException.
        for (int i = 0; i < nameValues.Length; i += 2)
            form[nameValues[i]] = nameValues[i + 1];
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> field in form)
            pairs.Add(HttpUtility.UrlEncode(field.Key) + "=" + HttpUtility.UrlEncode(field.Value));
        return Html = Encoding.UTF8.GetString(Send(page, string.Join("&", pairs.ToArray()), out _));
    }

    // Fetches a URL found in the last page, resolved against it as a browser does.
    public byte[] Download(string url, out string contentType)
    {
        // A backslash path such as OutImages\a.gif becomes OutImages/a.gif, resolved relative to
        // the last page.
        return Send(new Uri(page, url.Replace('\\', '/')), null, out contentType);
    }

    public static string Attribute(string tag, string name)
    {
        // Only double-quoted values preceded by whitespace are found, and the value is
        // HTML-decoded, so value="B&amp;1" gives B&1; a missing attribute gives null.
        Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    byte[] Send(Uri uri, string form, out string contentType)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
        request.CookieContainer = cookies;
        if (form != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes(form);
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
        }
        // GetResponse throws WebException on an error status, so a failing page fails the test.
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        using (MemoryStream content = new MemoryStream())
        {
            response.GetResponseStream().CopyTo(content);
            contentType = response.ContentType;
            return content.ToArray();
        }
    }
}
