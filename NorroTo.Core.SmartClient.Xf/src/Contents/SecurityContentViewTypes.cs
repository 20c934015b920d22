namespace NorroTo.Core.SmartClient.Xf.Contents
{
    /// <summary>
    /// The child views SecuritySelectPage swaps: the choice, the PIN pad and the e-mail form.
    /// </summary>
    public enum SecurityContentViewTypes
    {
        SecuritySelect,
        SecurityPassword_1,
        SecurityEmail
    }
}
