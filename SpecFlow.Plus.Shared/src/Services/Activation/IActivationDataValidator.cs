/*
 * Checks activation data against a product instance id and returns a general result.
 */
using SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IActivationDataValidator
    {
        IResult Validate(ActivationData activationData, ProductInstanceId productInstanceId);
    }
}
