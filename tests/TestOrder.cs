// The program binds port 1234 in its own process, so its test runs before the label service
// binds the same port in this one: collections run one at a time, in the order of their names.
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Rendalor.Tests.CollectionsByName", "Rendalor.Tests")]

namespace Rendalor.Tests
{
    public class CollectionsByName : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => collection.DisplayName);
        }
    }
}
