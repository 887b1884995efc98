/*
 * Checks that InterceptAsync passes the parameters to the delegate and returns its value, so 21
 * doubled gives 42, while a delegate returning a plain Task gives null.
 */
using System.Threading.Tasks;
using GarleVan.Terminal.APIs;
using Xunit;

namespace GarleVan.Tests
{
    public class MethodInterceptorTests
    {
        [Fact]
        public async Task AnAsyncCallGivesItsResultAndAPlainTaskGivesNull()
        {
            var interceptor = new MethodInterceptor();

            Assert.Equal(42, await interceptor.InterceptAsync(p => Task.FromResult((int)p[0] * 2), new object[] { 21 }, "double"));
            Assert.Null(await interceptor.InterceptAsync(p => Task.Delay(10), new object[0], "wait"));
        }
    }
}
