/*
 * For objects that receive one typed parameter through a settable property.
 */
namespace DriverApp.Services.Interfaces
{
    public interface IInitializeParameters<T>
    {
        T Parameter { get; set; }
    }
}
