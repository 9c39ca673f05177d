namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Handed to the runners beside the licence services; the licence itself is checked by the
    /// execution engine's activation gate.
    /// </summary>
    public class ProfileLicenseManager
    {
    }
}
