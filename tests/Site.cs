/*
 * Helpers shared by the end-to-end tests: each Site has its own client and cookie container, so it
 * keeps a session; Get and Post record the final path and status after redirects, and the
 * anti-forgery token found by Get goes out with later forms. Static methods seed and read the
 * database directly, and the assembly attribute runs tests one at a time because all of them share
 * that database.
 */
using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A visitor of the running site (127.0.0.1:8080) that keeps its cookies, and the site's database.
public class Site
{
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    public string Path;
    public int Status;
    public string Token; // the anti-forgery token of the last page that had one, sent with every form

    public string Get(string path)
    {
        string page = Read(http.GetAsync(path).Result);
        // The token is read from the value attribute of the hidden input that follows its name.
        var token = Regex.Match(page, "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)");
        if (token.Success) Token = token.Groups[1].Value;
        return page;
    }

    public string Post(string path, params string[] pairs)
    {
        var form = new List<KeyValuePair<string, string>>();
        // Arguments alternate key and value; an odd count throws IndexOutOfRangeException.
        for (int i = 0; i < pairs.Length; i += 2) form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
        // A null Token sends no token field.
        if (Token != null) form.Add(new KeyValuePair<string, string>("__RequestVerificationToken", Token));
        return Read(http.PostAsync(path, new FormUrlEncodedContent(form)).Result);
    }

    public string Send(string path, HttpContent content) => Read(http.PostAsync(path, content).Result);

    string Read(HttpResponseMessage response)
    {
        // RequestUri is the final address after redirects, so Path shows where the visitor ended
        // up.
        Path = response.RequestMessage.RequestUri.AbsolutePath;
        Status = (int)response.StatusCode;
        return response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Appends eight hex characters from a new GUID.
    /// </summary>
    public static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

    // A signed-in admin with the given authority.
    public static Site Admin(string authority = "a")
    {
        var site = new Site();
        string name = Unique("admin");
        Sql("INSERT INTO tbladmin (username, password, authority) VALUES (@p0, 'pw', @p1)", name, authority);
        site.Post("Admin/Admin", "username", name, "password", "pw");
        // Fails the test unless sign-in redirected to the dashboard.
        Assert.Equal("/Statistic", site.Path);
        return site;
    }

    /// <summary>
    /// The INSERT returns no rows, so the scalar comes from the appended SELECT: the new row's id.
    /// </summary>
    public static string Insert(string sql, params object[] values) => Sql(sql + "; SELECT LAST_INSERT_ID()", values).ToString();

    /// <summary>
    /// MAX(id) picks the newest matching row; it gives an empty string when none matches, because
    /// DBNull prints empty.
    /// </summary>
    public static string Id(string table, string column, string value) =>
        Sql($"SELECT MAX(id) FROM {table} WHERE {column} = @p0", value).ToString();

    public static object Sql(string sql, params object[] values)
    {
        using var connection = new MySqlConnection("Server=localhost;Database=library;User ID=library;Password=library");
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        // Values bind by position as @p0, @p1 and so on; ExecuteScalar returns the first column of
        // the first row.
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
        return command.ExecuteScalar();
    }
}
