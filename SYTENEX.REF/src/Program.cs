/*
 * Builds and runs the ASP.NET Core host: Serilog logging from configuration, a singleton SQL query
 * logger, request-scoped data-access classes, a singleton MessageBrokerService, controllers, Razor
 * pages and JWT bearer authentication. After Build, Helpers gets a logger. The pipeline then runs
 * routing, authentication, UseWelsavanUser and authorization in that order, maps controllers and
 * pages, and starts serving.
 */
using System.Text;
using bravilor;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using Serilog;
using SYTENEX.REF;
using SYTENEX.REF.Services;
using WELSAVAN.Core.API;

var builder = WebApplication.CreateBuilder(args);
// ReadFrom.Configuration takes sinks and levels from the app's configuration, so logging changes
// need no code change.
builder.Host.UseSerilog((context, configuration) => configuration.ReadFrom.Configuration(context.Configuration));

// The SQL query logger exists before any DAL opens its connection (OpenWithLogging attaches it).
builder.Services.AddSingleton(new SqlQueryLogger(builder.Configuration.GetSection("SqlQueryLogger").Get<SqlQueryLoggerOptions>()));

// Each DAL opens its own connection from ConnectionStrings:REF; one per request, closed with the request scope.
builder.Services.AddScoped<CommonDAL>();
builder.Services.AddScoped<ComponentTypeDAL>();
builder.Services.AddScoped<HeatDAL>();
builder.Services.AddScoped<LadleDAL>();
builder.Services.AddScoped<LocationDAL>();
builder.Services.AddScoped<PartComponentTypeDAL>();
builder.Services.AddScoped<PartDAL>();
builder.Services.AddScoped<PartStateDAL>();
builder.Services.AddScoped<RootDAL>();
builder.Services.AddScoped<RootStateDAL>();
builder.Services.AddScoped<RootTypeDAL>();
builder.Services.AddScoped<SequenceDAL>();
builder.Services.AddScoped<SpecialComponentDAL>();
builder.Services.AddScoped<TaskDAL>();
builder.Services.AddScoped<TaskGroupDAL>();
builder.Services.AddScoped<TaskGroupInstanceDAL>();
builder.Services.AddScoped<TundishDAL>();
builder.Services.AddScoped<VendorDAL>();
builder.Services.AddScoped<WorkerDAL>();
builder.Services.AddScoped<WorkerTypeDAL>();
builder.Services.AddScoped<XmlArchiveDAL>();
builder.Services.AddScoped<XmlSettingsDAL>();
builder.Services.AddSingleton<MessageBrokerService>();
builder.Services.AddWelsavanExecution();

builder.Services.AddControllers();
builder.Services.AddRazorPages(options => options.RootDirectory = "/src/ReactCore/Pages");

// Bearer tokens signed by the sign-in stand-in (section SignIn); TestController's "CustomScheme" is the same handler.
var signIn = builder.Configuration.GetSection("SignIn");
// Both bearer schemes use this routine, so they validate tokens the same way. MapInboundClaims =
// false keeps claim types as they are written in the token, which is why NameClaimType can be the
// plain "name". The signing key is the UTF-8 bytes of SignIn:Key.
void Bearer(JwtBearerOptions options)
{
    options.MapInboundClaims = false;
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = signIn["Issuer"],
        ValidAudience = signIn["Audience"],
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(signIn["Key"])),
        NameClaimType = "name",
    };
}
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(Bearer)
    .AddJwtBearer("CustomScheme", Bearer);
builder.Services.AddAuthorization();

var app = builder.Build();

// This must come after Build, because the logger is resolved from the built container, and Helpers
// gets it before any request arrives.
Helpers.Init(app.Services.GetRequiredService<ILogger<Startup>>());

if (!app.Environment.IsDevelopment())
{
    app.UseExceptionHandler("/Error");
}
app.UseRouting();
// Authentication must run before UseWelsavanUser and authorization, since they read the user it
// sets. Routing comes first so that authorization sees the matched endpoint.
app.UseAuthentication();
app.UseWelsavanUser();
app.UseAuthorization();
app.MapControllers();
app.MapRazorPages();

app.Run();

public partial class Program { }
