<%@ Application Language="C#" %>
<script runat="server">
    // Mono's WCF applies no custom IServiceBehavior attribute, so [AutomapServiceBehavior] never runs there.
    void Application_Start(object sender, EventArgs e)
    {
        ProfiBiznesWCF.AutomapBootstrap.InitializeMap();
    }
</script>
