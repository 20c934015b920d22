namespace VeldeLin.En.AppServiceContract
{
    /// <summary>
    /// A product group (category) as the product-group service lists it.
    /// </summary>
    public class ProductGroupData01
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class ProductGroupData02
    {
    }

    public class ProductGroupUpdateRequest
    {
    }
}
