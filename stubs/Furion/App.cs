// Stand-in for the Furion framework, which no package registry here serves: only the members that
// Program.cs calls, handing on to ASP.NET Core's configuration and to Serilog's own UseSerilog.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace Furion;

public static class App
{
    /// <summary>The application's configuration, set by Inject.</summary>
    public static IConfiguration Configuration { get; private set; }

    public static WebApplicationBuilder Inject(this WebApplicationBuilder builder)
    {
        Configuration = builder.Configuration;
        return builder;
    }

    public static IHostBuilder UseSerilogDefault(this IHostBuilder builder, Action<LoggerConfiguration> configure) =>
        builder.UseSerilog((_, config) => configure(config));
}
