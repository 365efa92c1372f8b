/// <summary>
/// A product of the in-app store, as the license engine lists it
/// </summary>
public class LicenseProduct
{
    public string Id;
    public string Title;
    public string Description;
    public string Price;

    public LicenseProduct(string id, string title, string description, string price)
    {
        Id = id;
        Title = title;
        Description = description;
        Price = price;
    }
}
