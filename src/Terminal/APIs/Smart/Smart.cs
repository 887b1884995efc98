/*
 * Combines a card payment and a fiscal cheque into one sale. It charges the terminal, registers
 * the cheque with the cashier, and voids the charge if the cheque fails. The result of each step
 * is returned in SmartSaleResult, so callers can see which step failed.
 */
using GarleVan.Terminal.APIs.FiscalRegistrator;
using GarleVan.Terminal.APIs.PosTerminal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.Smart
{
    static class Smart
    {
        /// <summary>
        /// Умная продажа - все в одной функции
        /// 1 оплата
        /// 2 фискализация
        /// 2.1 если фискализация не удалась, то возврат операции
        /// 3 ответ
        /// </summary>
        /// <param name="sale"></param>
        /// <param name="terminal"></param>
        /// <param name="cashier"></param>
        /// <returns></returns>
        public static async Task<SmartSaleResult> Sale(SaleArg sale, IPosTerminal terminal, ICashier cashier)
        {
            // Amount charged in kopecks: Totals of 10000 and 5000 with a Discount of 1000 give
            // 14000. Empty Items give 0 minus the discount.
            int amount = sale.Items.Sum((i) => i.Total) - sale.Discount;


            var terminalSale = await terminal.Sale(amount); //1
            if (!terminalSale.IsSuccess)
            {
                return new SmartSaleResult { IsSuccess = false, PosSaleResult = terminalSale };
            }

            Registration registration = new Registration
            {
                Items = sale.Items,
                Payments = new List<RegistrationPayment>
                {
                    new RegistrationPayment
                    {
                        // The whole amount is one payment of type 2, which ShtrihMCashier sends as
                        // Summ2.
                        Summ = amount,
                        Type = 2
                    }
                },
                Discount = sale.Discount,
                PhoneOrEmail = sale.PhoneOrEmail,
                Electronically = sale.Electronically
            };

            var termCheque = terminalSale.Cheques?.FirstOrDefault();
            if (termCheque != null)
            {
                // Line endings are normalised, then split: "A\r\nB" gives ["A", "B"]. A lone \n is
                // not a separator.
                registration.InChequeText = termCheque.Replace("\r\n", "\r").Split('\r').ToList();
            }

            var cashierSale = await cashier.Sale(registration); //2
            if (!cashierSale.IsSuccess)
            {
                // The void uses the charged amount with the terminal's RRN and AuthCode. The sale
                // reports failure whatever the void returns.
                var abort = await terminal.Cancel(amount, terminalSale.RRN, terminalSale.AuthCode); //2.1
                return new SmartSaleResult { IsSuccess = false, PosSaleResult = terminalSale, CashierSaleResult = cashierSale, PosReturnResult = abort };
            }

            return new SmartSaleResult { IsSuccess = true, PosSaleResult = terminalSale, CashierSaleResult = cashierSale };
        }
    }

    class SaleArg
    {
        public List<RegistrationPosition> Items { get; set; }

        public int Discount { get; set; }

        public string PhoneOrEmail { get; set; }

        public bool Electronically { get; set; }
    }

    public class SmartSaleResult
    {
        public bool IsSuccess { get; set; }

        public FiscalRegistrator.IOperationResult CashierSaleResult { get; set; }

        public PosTerminal.IOperationResult PosSaleResult { get; set; }

        /// <summary>
        /// Set only when the fiscal step failed and a void was sent.
        /// </summary>
        public PosTerminal.IOperationResult PosReturnResult { get; set; }
    }
}
