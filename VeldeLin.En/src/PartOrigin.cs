/*
 * None, numbered 0, is the default value of an unset field.
 */
namespace VeldeLin.En
{
    public enum PartOrigin
    {
        None, 
        Buy, 
        Sell
    }
}
