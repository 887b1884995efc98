/*
 * Tests Smart.Sale, which charges the card and registers the receipt, over a card terminal that
 * records its calls and a register that delegates to TestCashier. The card is charged first, and a
 * receipt follows only an approved charge. That receipt carries the charged amount, the discount
 * and the slip lines. If the receipt fails, Smart.Sale voids the charge with its RRN and
 * authorization code. The aliases tell apart the same-named interfaces of the card terminal and
 * fiscal register namespaces.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs.FiscalRegistrator;
using GarleVan.Terminal.APIs.PosTerminal;
using GarleVan.Terminal.APIs.Smart;
using Xunit;
using CashierOperation = GarleVan.Terminal.APIs.FiscalRegistrator.IOperationResult;
using CashierState = GarleVan.Terminal.APIs.FiscalRegistrator.IState;
using PosOperation = GarleVan.Terminal.APIs.PosTerminal.IOperationResult;
using PosResult = GarleVan.Terminal.APIs.PosTerminal.OperationResult;
using PosState = GarleVan.Terminal.APIs.PosTerminal.IState;

namespace GarleVan.Tests
{
    /// <summary>
    /// The rules of the combined sale, over devices that record what they are asked.
    /// </summary>
    public class SmartSaleTests
    {
        private class CardTerminal : IPosTerminal
        {
            /// <summary>
            /// Approve sets whether Sale succeeds. Charged stays null until Sale is called, and the
            /// void fields stay null until Cancel is called.
            /// </summary>
            public bool Approve = true;
            public int? Charged;
            public string VoidedRrn;
            public string VoidedAuthCode;

            public Task<PosOperation> Sale(int amount)
            {
                Charged = amount;
                // The fixed RRN "777" and auth code "A1" let the void test check what is passed
                // back. The two-line slip checks that it is split on CRLF into the receipt's
                // lines.
                return Task.FromResult<PosOperation>(new PosResult { IsSuccess = Approve, RRN = "777", AuthCode = "A1", Cheques = { "slip\r\nline" } });
            }

            public Task<PosOperation> Cancel(int amount, string rrn, string authCode)
            {
                VoidedRrn = rrn;
                VoidedAuthCode = authCode;
                return Task.FromResult<PosOperation>(new PosResult { IsSuccess = true });
            }

            /// <summary>
            /// Members these tests do not expect Smart.Sale to use throw NotSupportedException.
            /// </summary>
            public Task<PosOperation> CloseDay() => throw new NotSupportedException();
            public Task<PosOperation> Return(int amount, string rrn, string authCode) => throw new NotSupportedException();
            public Task<PosState> State() => throw new NotSupportedException();
            public Task<bool> Abort() => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>
        /// Records the receipt and registers it on the test register.
        /// </summary>
        private class Register : ICashier
        {
            private readonly TestCashier _register;
            /// <summary>
            /// Set before registering, so it is non-null whenever Sale was called, even if the
            /// registration then fails.
            /// </summary>
            public Registration Registered;

            /// <summary>
            /// fail switches on the test register's ErrorOnSale, which makes its Sale fail.
            /// </summary>
            public Register(bool fail) => _register = new TestCashier(new FrTestConfig { ErrorOnSale = fail });

            public Task<IRegistrationResult> Sale(Registration registration)
            {
                Registered = registration;
                return _register.Sale(registration);
            }

            public Task<IRegistrationResult> Return(Registration registration) => throw new NotSupportedException();
            public Task<CashierOperation> OpenShift() => throw new NotSupportedException();
            public Task<CashierOperation> CloseShift() => throw new NotSupportedException();
            public Task<CashierOperation> Cut() => throw new NotSupportedException();
            public Task<CashierOperation> PrintLine(string line) => throw new NotSupportedException();
            public Task<CashierOperation> Report() => throw new NotSupportedException();
            public Task<CashierState> State() => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>
        /// Item totals of 15000 + 5000 = 20000, less the 2000 discount, give the 18000 the card is
        /// charged.
        /// </summary>
        private static SaleArg Arg() => new SaleArg
        {
            Items = new List<RegistrationPosition> { new RegistrationPosition { Total = 15000 }, new RegistrationPosition { Total = 5000 } },
            Discount = 2000
        };

        [Fact]
        public async Task TheCardIsChargedTheTotalLessTheDiscountAndTheReceiptCarriesIt()
        {
            var terminal = new CardTerminal();
            var register = new Register(fail: false);

            var result = await Smart.Sale(Arg(), terminal, register);

            Assert.True(result.IsSuccess);
            Assert.Equal(18000, terminal.Charged);
            // A single payment covers the whole 18000 charged, and the discount is passed through
            // separately.
            var payment = Assert.Single(register.Registered.Payments);
            Assert.Equal(18000, payment.Summ);
            Assert.Equal(2000, register.Registered.Discount);
            Assert.Equal(new[] { "slip", "line" }, register.Registered.InChequeText);
        }

        [Fact]
        public async Task AFailedReceiptVoidsTheChargeWithItsRrnAndAuthCode()
        {
            var terminal = new CardTerminal();

            var result = await Smart.Sale(Arg(), terminal, new Register(fail: true));

            Assert.False(result.IsSuccess);
            Assert.Equal("777", terminal.VoidedRrn);
            Assert.Equal("A1", terminal.VoidedAuthCode);
            // The void's own result comes back as PosReturnResult.
            Assert.True(result.PosReturnResult.IsSuccess);
        }

        [Fact]
        public async Task AFailedChargeAttemptsNoReceipt()
        {
            var register = new Register(fail: false);

            var result = await Smart.Sale(Arg(), new CardTerminal { Approve = false }, register);

            Assert.False(result.IsSuccess);
            // A null Registered shows that the register's Sale was never called after the declined
            // charge.
            Assert.Null(register.Registered);
            Assert.Null(result.CashierSaleResult);
        }
    }
}
