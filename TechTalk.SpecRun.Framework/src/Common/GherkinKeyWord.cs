namespace TechTalk.SpecRun.Common
{
    /// <summary>
    /// The Gherkin step keywords, whose form depends on the language of the feature files.
    /// </summary>
    public enum GherkinKeyWord
    {
        Given,
        When,
        Then
    }
}
