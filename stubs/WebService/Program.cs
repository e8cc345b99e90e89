// Stand-in for the product's web service, course host and update host (the real ones are not available here).
// `dotnet run --project stubs/WebService` serves seed.json and wwwroot/ on http://127.0.0.1:5080 (or --urls).
WebService.WebServiceHost.Run(args);
