namespace NorroTo.Lf.SmartClient.Xf
{
    /// <summary>
    /// What CampaignPage's transitions read as App.Instance: where the page's content starts
    /// (0, 0 unless set). It lives here because NorroTo.App references this project.
    /// </summary>
    public class App
    {
        public static App Instance { get; } = new App();

        public double GotNetX { get; set; }

        public double GotNetY { get; set; }
    }
}
