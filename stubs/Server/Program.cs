// Stand-in for the NKService backend, hosted sign-in and Stripe pages: NKService over SOAP, the pages the app opens and the payments API, on 127.0.0.1.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Brisaro.DataContracts.Bookeeping;
using Brisaro.DataContracts.Stripe;
using NKStandIn;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
var port = int.Parse(Environment.GetEnvironmentVariable("NK_STANDIN_PORT") ?? "5443");
var certDir = Path.Combine(builder.Environment.ContentRootPath, ".cert");
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port,
    l => l.UseHttps(X509Certificate2.CreateFromPemFile(Path.Combine(certDir, "cert.pem"), Path.Combine(certDir, "key.pem")))));
builder.Services.AddSoapCore();
builder.Services.AddSingleton<NKService>();
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

((IApplicationBuilder)app).UseSoapEndpoint<NKService>("/NKService.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);

// Sign-in: no password; each link signs in as that account and hands the tokens to the app in the fragment.
app.MapGet("/Authentication/Index", (NKService nk, string state) =>
{
    var q = "/Authentication/SignIn?state=" + Uri.EscapeDataString(state ?? "");
    lock (nk.Accounts)
        return Page("<p>Sign in (stand-in: no password is asked)</p>"
            + string.Concat(nk.Accounts.Select(a => $"<p><a href=\"{q}&account={a.DevUser.UserId}\">{WebUtility.HtmlEncode(a.Label)}</a></p>"))
            + $"<p><a href=\"{q}\">New account</a></p>");
});
app.MapGet("/Authentication/SignIn", (NKService nk, string state, long? account) =>
{
    var a = nk.SignIn(account);
    return a == null ? Results.NotFound() : Results.Redirect($"brisaroc://callback#access_token={a.DevUser.Token}&id_token={a.IdToken}"
        + $"&token_type=Bearer&expires_in=3600&state={Uri.EscapeDataString(state ?? "")}&code={a.Code}");
});

// Stripe: the checkout page only hands back a card token; the payments API, as a billing stand-in, charges nothing.
app.MapGet("/stripe/checkout", (string amt) => Page($"<p>Checkout (Stripe stand-in): {WebUtility.HtmlEncode(amt)} USD</p><p><a href=\"/stripe/pay\">Pay</a></p>"));
app.MapGet("/stripe/pay", () => Results.Redirect("brisaroc://stripe#token=tok_" + Guid.NewGuid().ToString("N")));
app.MapGet("/stripe/connect", () => Page("<p>Stripe Connect (stand-in): no Stripe account can be linked on this machine.</p>"));
app.MapPost("/api/MIVOBEX/stripe/checkout", (ChargeRequestSimple c) =>
    FormattableString.Invariant($"Unpaid: the payments stand-in takes no money (job {c.JobId}, {c.Amount:0.00} {c.Currency})."));
app.MapPost("/api/MIVOBEX/stripe/connect", (NKService nk, StripeConnectReturn r) => nk.StripeConnect(r?.AccessToken));

// The legal documents, and a viewer page in place of the online document viewer.
var docs = new Dictionary<string, string>
{
    ["Terms.pdf"] = "Terms of Service: a placeholder served by the stand-in server.",
    ["Privacy.pdf"] = "Privacy Policy: a placeholder served by the stand-in server.",
};
app.MapGet("/content/{name}", (string name) => docs.TryGetValue(name, out var text) ? Results.File(Pdf(text), "application/pdf") : Results.NotFound());
app.MapGet("/gview", (string url) =>
{
    var name = Path.GetFileName((url ?? "").Split('?')[0]);
    return Page($"<p>Document viewer (stand-in): {WebUtility.HtmlEncode(name)}</p><p>{WebUtility.HtmlEncode(docs.GetValueOrDefault(name, "This viewer shows only the stand-in server's own documents."))}</p>");
});

// What the service stored per account (device values, Stripe Connect), for checks.
app.MapGet("/debug/accounts", (NKService nk) => { lock (nk.Accounts) return nk.Accounts.ToArray(); });

app.Run();

static IResult Page(string body) => Results.Content("<html><body>" + body + "</body></html>", "text/html");

// A one-page PDF holding one line of text.
static byte[] Pdf(string text)
{
    var content = $"BT /F1 14 Tf 72 720 Td ({text}) Tj ET";
    var objects = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
        $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
    };
    var pdf = new StringBuilder("%PDF-1.4\n");
    var offsets = new List<int>();
    for (var i = 0; i < objects.Length; i++)
    {
        offsets.Add(pdf.Length);
        pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
    }
    var xref = pdf.Length;
    pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
    offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
    pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.ASCII.GetBytes(pdf.ToString());
}
