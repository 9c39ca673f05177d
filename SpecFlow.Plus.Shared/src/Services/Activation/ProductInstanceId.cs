/*
 * Holds a product instance id: the current value used in platform addresses, the product name, and
 * a list of values in the older name form.
 */
using System.Collections.Generic;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public class ProductInstanceId
    {
        public string ProductName { get; set; }

        public string CurrentValue { get; set; }

        public List<string> LegacyValues { get; set; }
    }
}
