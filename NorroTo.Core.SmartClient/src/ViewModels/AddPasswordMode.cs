/*
 * Three password modes, numbered from 1: NewPassword, ConfirmPassword and Confirm.
 */
namespace NorroTo.Core.SmartClient.ViewModels
{
    public enum AddPasswordMode
    {
        NewPassword = 1,
        ConfirmPassword,
        Confirm
    }
}
