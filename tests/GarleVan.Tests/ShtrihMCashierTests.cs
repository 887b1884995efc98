/*
 * Drives ShtrihMCashier over a RealProxy that records what is set on and called on its driver. The
 * constructor writes the proxy into the cashier's Driver property by reflection. Each test presets
 * driver values or queued answers, calls the cashier, and inspects what was set, called and
 * recorded. The cases cover conversion from kopecks to rubles, cancelling a rejected check, the
 * retry after an OpenCheck answer of 22, and how ECRMode maps to state flags.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs.FiscalRegistrator;
using Xunit;

namespace GarleVan.Tests
{
    /// <summary>
    /// ShtrihMCashier's rules over a driver that records what it is told. There is no COM here, so
    /// the driver is set into the cashier as TryConnect would have created it.
    /// </summary>
    public class ShtrihMCashierTests
    {
        /// <summary>
        /// The driver's interface is embedded in the program, so the tests cannot name it: this
        /// proxy takes its type from the cashier. Properties keep what is set; calls are recorded.
        /// </summary>
        private class Driver : RealProxy
        {
            /// <summary>
            /// Property values by name. Connected starts true, so reading it gives true before any
            /// test sets anything.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object> { ["Connected"] = true };
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Price, Summ1 and Quantity as they stood at each FNOperation call. They are taken
            /// then because the cashier later sets Summ1 again for the payments.
            /// </summary>
            public readonly List<(decimal Price, decimal Total, double Quantity)> Positions = new List<(decimal, decimal, double)>();
            /// <summary>
            /// Answers for successive OpenCheck calls. Once the queue is empty, OpenCheck answers
            /// 0.
            /// </summary>
            public readonly Queue<int> OpenCheckAnswers = new Queue<int>();
            /// <summary>
            /// What every FNOperation call answers, 0 unless a test sets it.
            /// </summary>
            public int OperationAnswer;

            public Driver() : base(typeof(ShtrihMCashier).GetProperty("Driver").PropertyType)
            {
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                // Property setters and getters arrive as set_ and get_ methods, and the name after
                // the four-character prefix is the key into Values.
                if (method.Name.StartsWith("set_"))
                {
                    Values[method.Name.Substring(4)] = call.Args[0];
                }
                else if (method.Name.StartsWith("get_"))
                {
                    // An unset property reads as its type's default for value types, such as 0 for
                    // an int, and as null for other types.
                    if (!Values.TryGetValue(method.Name.Substring(4), out result) && method.ReturnType.IsValueType)
                    {
                        result = Activator.CreateInstance(method.ReturnType);
                    }
                }
                else
                {
                    Calls.Add(method.Name);
                    // Any other method is recorded by name and answers 0, except OpenCheck while
                    // queued answers remain and FNOperation, which answers OperationAnswer.
                    result = method.Name == "OpenCheck" && OpenCheckAnswers.Count > 0 ? OpenCheckAnswers.Dequeue() : 0;
                    if (method.Name == "FNOperation")
                    {
                        Positions.Add(((decimal)Values["Price"], (decimal)Values["Summ1"], (double)Values["Quantity"]));
                        result = OperationAnswer;
                    }
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private readonly Driver _driver = new Driver();
        private readonly ShtrihMCashier _cashier = new ShtrihMCashier(new FrShtrihMConfig());

        public ShtrihMCashierTests()
        {
            // Set through the public Driver property, found by reflection, before any test calls
            // the cashier.
            typeof(ShtrihMCashier).GetProperty("Driver").SetValue(_cashier, _driver.GetTransparentProxy());
        }

        /// <summary>
        /// Amounts are in kopecks: 2 × 15050 = 30100, paid as 10000 by type 1 and 20100 by type 2.
        /// </summary>
        private static Registration Receipt() => new Registration
        {
            Items = new List<RegistrationPosition> { new RegistrationPosition { Title = "Parking", Price = 15050, Quantity = 2, Total = 30100 } },
            Payments = new List<RegistrationPayment> { new RegistrationPayment { Type = 1, Summ = 10000 }, new RegistrationPayment { Type = 2, Summ = 20100 } }
        };

        [Fact]
        public async Task KopecksBecomeRublesForPricesTotalsAndPayments()
        {
            _driver.Values["FiscalSignAsString"] = "4242";

            var result = await _cashier.Sale(Receipt());

            Assert.True(result.IsSuccess);
            Assert.Equal("4242", result.FiscalSign);
            // 15050 / 100 gives 150.50 per unit and 30100 / 100 gives 301.00 in total. The
            // payments become Summ1 = 100 and Summ2 = 201, and the unused Summ3 is set to 0.
            Assert.Equal((150.50m, 301.00m, 2.0), Assert.Single(_driver.Positions));
            Assert.Equal(100m, _driver.Values["Summ1"]);
            Assert.Equal(201m, _driver.Values["Summ2"]);
            Assert.Equal(0m, _driver.Values["Summ3"]);
            Assert.DoesNotContain("SysAdminCancelCheck", _driver.Calls);
        }

        [Fact]
        public async Task ARejectedPositionCancelsTheCheckAndReturnsItsCode()
        {
            // Every FNOperation now answers 45, which the cashier reports as the result code after
            // cancelling the check and without closing it.
            _driver.OperationAnswer = 45;

            var result = await _cashier.Return(Receipt());

            Assert.False(result.IsSuccess);
            Assert.Equal(45, result.Code);
            Assert.Contains("SysAdminCancelCheck", _driver.Calls);
            Assert.DoesNotContain("FNCloseCheckEx", _driver.Calls);
        }

        [Fact]
        public async Task AnExpiredShiftIsClosedAndReopenedAndTheCheckRetried()
        {
            // The first OpenCheck answers 22 and the later ones 0. With ECRMode 3, the cashier
            // runs PrintReportWithCleaning and then FNOpenSession before retrying, so OpenCheck is
            // called twice.
            _driver.OpenCheckAnswers.Enqueue(22);
            _driver.Values["ECRMode"] = 3;

            var result = await _cashier.Sale(Receipt());

            Assert.True(result.IsSuccess);
            Assert.Equal(2, _driver.Calls.FindAll(c => c == "OpenCheck").Count);
            var closed = _driver.Calls.IndexOf("PrintReportWithCleaning");
            var opened = _driver.Calls.IndexOf("FNOpenSession");
            Assert.True(0 <= closed && closed < opened);
        }

        [Fact]
        public async Task AShiftErrorThatComesBackIsReturnedAfterOneRetry()
        {
            // Three answers of 22 are queued but only two are used: after one retry, the second 22
            // becomes the result code.
            _driver.OpenCheckAnswers.Enqueue(22);
            _driver.OpenCheckAnswers.Enqueue(22);
            _driver.OpenCheckAnswers.Enqueue(22);

            var result = await _cashier.Sale(Receipt());

            Assert.Equal(22, result.Code);
            Assert.Equal(2, _driver.Calls.FindAll(c => c == "OpenCheck").Count);
        }

        /// <summary>
        /// Mode 0 gives no open shift, 2 gives an open shift, 3 gives an open shift over 24 hours,
        /// and 8 gives an open shift with an open document.
        /// </summary>
        [Theory]
        [InlineData(0, false, false, false)]
        [InlineData(2, true, false, false)]
        [InlineData(3, true, true, false)]
        [InlineData(8, true, false, true)]
        public async Task StateMapsTheRegistersMode(int mode, bool openShift, bool over24h, bool openDocument)
        {
            _driver.Values["ECRMode"] = mode;

            var state = await _cashier.State();

            Assert.True(state.IsAvailable);
            Assert.Equal(openShift, state.HasOpenShift);
            Assert.Equal(over24h, state.HasOpenShiftOver24h);
            Assert.Equal(openDocument, state.HasOpenDocument);
        }

        [Fact]
        public async Task StateLeavesAnUnknownModeUnknown()
        {
            // Mode 5 is not in the mapping, so all three flags stay null.
            _driver.Values["ECRMode"] = 5;

            var state = await _cashier.State();

            Assert.Null(state.HasOpenShift);
            Assert.Null(state.HasOpenShiftOver24h);
            Assert.Null(state.HasOpenDocument);
        }
    }
}
