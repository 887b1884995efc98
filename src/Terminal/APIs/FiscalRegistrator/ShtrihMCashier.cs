/*
 * Drives a Shtrih-M fiscal registrator through the DrvFR COM driver. One driver object is created
 * by TryConnect on first use and reconnected on each call. Each public operation connects, sets
 * driver properties, calls one driver method and wraps its integer code, where zero means success.
 * Sale and Return share Registration, which opens a cheque, adds each position, sends the customer
 * contact, sets the payments and closes the cheque, cancelling it if a step fails. For three
 * listed codes from opening the cheque, Registration calls ReShift, which reads State, closes an
 * open shift, opens a new one and then retries once.
 */
using DrvFRLib;
using GarleVan.Configuration;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    /// <summary>
    /// Касса ФР Штрих-М
    /// </summary>
    public class ShtrihMCashier : ICashier, IAutoReshiftable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public FrShtrihMConfig Config { get; }

        /// <summary>
        /// Null until the first TryConnect. After that it is kept, even after Dispose, which only
        /// disconnects it.
        /// </summary>
        public IDrvFR48 Driver { get; private set; }

        public ShtrihMCashier(FrShtrihMConfig config)
        {
            this.Config = config;
        }

        public void Dispose()
        {
            Logger.Debug("Dispose");
            // A cashier whose driver was never created, or is already disconnected, does nothing
            // here.
            if (Driver != null)
            {
                if (Driver.Connected)
                {
                    Driver.Disconnect();
                }
            }
        }

        /// <summary>
        /// Открыть смену
        /// </summary>
        /// <returns></returns>
        public async Task<IOperationResult> OpenShift()
        {
            Logger.Debug("OpenShift");
            // TryConnect throws ApplicationException when the driver can't be created or
            // connected, so those failures come out as exceptions, not as a result code.
            TryConnect();
            var result = Driver.FNOpenSession();
            // The wait for printing happens only after a zero code, so a failed call returns its
            // code at once.
            if (result == 0)
            {
                Driver.WaitForPrintingDelay = 1000;
                Driver.WaitForPrinting();
            }
            return MakeResult(result);
        }

        public async Task<IOperationResult> CloseShift()
        {
            Logger.Debug("CloseShift");
            TryConnect();
            // The shift is closed by printing the report with cleaning, and Report prints the one
            // without it.
            var result = Driver.PrintReportWithCleaning();
            if (result == 0)
            {
                Driver.WaitForPrintingDelay = 1000;
                Driver.WaitForPrinting();
            }
            return MakeResult(result);
        }

        public async Task<IOperationResult> Cut()
        {
            Logger.Debug("Cut");
            TryConnect();
            var result = Driver.CutCheck();
            return MakeResult(result);
        }

        public async Task<IOperationResult> PrintLine(string line)
        {
            Logger.Debug("PrintLine");
            TryConnect();
            // PrintString prints StringForPrinting, and the ribbon flags route it to the receipt
            // ribbon only, not the journal.
            Driver.StringForPrinting = line;
            Driver.UseJournalRibbon = false;
            Driver.UseReceiptRibbon = true;
            var result = Driver.PrintString();
            return MakeResult(result);
        }

        public async Task<IOperationResult> Report()
        {
            Logger.Debug("Report");
            TryConnect();
            var result = Driver.PrintReportWithoutCleaning();
            if (result == 0)
            {
                Driver.WaitForPrintingDelay = 1000;
                Driver.WaitForPrinting();
            }
            return MakeResult(result);
        }

        public Task<IRegistrationResult> Return(Registration registration)
        {
            Logger.Debug("Return");
            // Check type 2 is a return and 0 a sale. Registration turns these into position check
            // types 2 and 1.
            return Registration(2, registration);
        }

        public Task<IRegistrationResult> Sale(Registration registration)
        {
            Logger.Debug("Sale");
            return Registration(0, registration);
        }

        /// <summary>
        /// The field structure is read first, and its error code is returned if that read fails.
        /// Only then are table, row, field and the integer value set and the write done. Table and
        /// field are set again before the write.
        /// </summary>
        private int WriteTable(int table, int row, int field, int value)
        {
            Driver.TableNumber = table;
            Driver.FieldNumber = field;
            var err = Driver.GetFieldStruct();
            if (err != 0)
            {
                return err;
            }
            Driver.TableNumber = table;
            Driver.RowNumber = row;
            Driver.FieldNumber = field;
            Driver.ValueOfFieldInteger = value;
            err = Driver.WriteTable();
            return err;
        }

        /// <summary>
        /// Takes the first payment of the given type, so later payments of the same type are
        /// ignored, and no match gives 0. Kopecks become whole units: Summ 15000 gives 150.00.
        /// </summary>
        private decimal GetPayment(List<RegistrationPayment> payments, int type)
        {
            var payment = payments.FirstOrDefault((p) => p.Type == type);
            if (payment == null)
            {
                return 0;
            }
            return ((decimal)payment.Summ) / 100;
        }

        private async Task<IRegistrationResult> Registration(int type, Registration registration, bool reShift = true)
        {
            TryConnect();

            // Writes 2 or 0, depending on Electronically, to table 17, row 1, field 7 before the
            // cheque opens. The returned code is not used.
            WriteTable(17, 1, 7, registration.Electronically ? 2 : 0);

            Driver.CheckType = type;

            var result = Driver.OpenCheck();

            // For these OpenCheck codes the shift is re-opened and the whole registration retried
            // once. If the code comes back, it is returned as the error.
            if (reShift && (22 == result || 61 == result || 78 == result))
            {
                Logger.Debug("Registration AutoOpenShift by {0}", result);
                await ReShift();
                // The retry passes reShift false, so if a matching code comes back again it is
                // returned as an error, with no second reshift.
                return await Registration(type, registration, false);
            }

            if (result != 0)
            {
                return MakeRegResult(result);
            }

            foreach(var pos in registration.Items)
            {
                // Positions use check type 1 when the cheque type is 0 (sale) and 2 for any other
                // type.
                Driver.CheckType = type == 0 ? 1 : 2;
                Driver.Quantity = pos.Quantity;
                // Price 12345 kopecks becomes 123.45. Total is passed in Summ1 with Summ1Enabled
                // set, and the driver's own tax value is switched off.
                Driver.Price = ((decimal)pos.Price) / 100;
                Driver.Summ1 = ((decimal)pos.Total) / 100;
                Driver.Summ1Enabled = true;
                Driver.TaxValueEnabled = false;
                Driver.Tax1 = pos.Tax;
                Driver.Department = pos.Department;
                Driver.PaymentTypeSign = pos.PaymentType;
                Driver.PaymentItemSign = pos.PositionType;
                Driver.StringForPrinting = pos.Title;

                // A failing position cancels the whole open cheque before its code is returned, so
                // the cheque is not left open.
                result = Driver.FNOperation();
                if (result != 0)
                {
                    Driver.SysAdminCancelCheck();
                    return MakeRegResult(result);
                }
            }

            //Регистрация контактов покупателя
            if (!string.IsNullOrEmpty(registration.PhoneOrEmail))
            {
                // The result of sending the contact is not checked, and the cheque goes on
                // regardless.
                Driver.CustomerEmail = registration.PhoneOrEmail;
                Driver.FNSendCustomerEmail();
            }

            // Payment types 1 to 16 map to Summ1 to Summ16, and payments with any other type are
            // never read. This overwrites the Summ1 used for positions above.
            Driver.Summ1 = GetPayment(registration.Payments, 1);
            Driver.Summ2 = GetPayment(registration.Payments, 2);
            Driver.Summ3 = GetPayment(registration.Payments, 3);
            Driver.Summ4 = GetPayment(registration.Payments, 4);
            Driver.Summ5 = GetPayment(registration.Payments, 5);
            Driver.Summ6 = GetPayment(registration.Payments, 6);
            Driver.Summ7 = GetPayment(registration.Payments, 7);
            Driver.Summ8 = GetPayment(registration.Payments, 8);
            Driver.Summ9 = GetPayment(registration.Payments, 9);
            Driver.Summ10 = GetPayment(registration.Payments, 10);
            Driver.Summ11 = GetPayment(registration.Payments, 11);
            Driver.Summ12 = GetPayment(registration.Payments, 12);
            Driver.Summ13 = GetPayment(registration.Payments, 13);
            Driver.Summ14 = GetPayment(registration.Payments, 14);
            Driver.Summ15 = GetPayment(registration.Payments, 15);
            Driver.Summ16 = GetPayment(registration.Payments, 16);
            // Discount is passed as the raw kopeck value, without the division by 100 used for the
            // sums.
            Driver.RoundingSumm = registration.Discount;
            Driver.TaxValue1 = 0;
            Driver.TaxValue2 = 0;
            Driver.TaxValue3 = 0;
            Driver.TaxValue4 = 0;
            Driver.TaxValue5 = 0;
            Driver.TaxValue6 = 0;
            Driver.TaxType = 1;
            Driver.StringForPrinting = "";
            // The cheque closes with all six tax values at zero, tax type 1 and empty text. A
            // failure cancels it the same way as a failed position.
            result = Driver.FNCloseCheckEx();
            if (result != 0)
            {
                Driver.SysAdminCancelCheck();
                return MakeRegResult(result);
            }
            // Waits for printing, then reads the cheque number, document number and fiscal sign
            // from the driver. Code is 0 on this path.
            Driver.WaitForPrinting();
            return new RegistrationResult
            {
                Code = result,
                ChequeNumber = Driver.OpenDocumentNumber,
                FiscalDocumentNumber = Driver.DocumentNumber,
                FiscalSign = Driver.FiscalSignAsString
            };
        }

        /// <summary>
        /// Called by Registration and through IAutoReshiftable. A null HasOpenShift counts as
        /// closed, so only OpenShift runs in that case. The results of both calls are not checked.
        /// </summary>
        public async Task ReShift()
        {
            if ((await State()).HasOpenShift.GetValueOrDefault(false))
            {
                await CloseShift();
            }
            await OpenShift();
        }

        public async Task<IState> State()
        {
            Logger.Debug("State");
            // Passes false so an absent or unreachable device gives IsAvailable false instead of
            // an exception.
            var isAvailable = TryConnect(false);

            var result = new State { Driver = "ShtrihM", IsAvailable = isAvailable };

            if (isAvailable)
            {
                Driver.GetShortECRStatus();
                // Mode 0 or 4 reports no shift, 2 an open shift, 3 an open shift over 24 hours,
                // and 8 an open document. Any other mode, or an unavailable device, leaves all
                // three flags null.
                switch (Driver.ECRMode)
                {
                    case 0:
                    case 4:
                        result.HasOpenShift = false;
                        result.HasOpenShiftOver24h = false;
                        result.HasOpenDocument = false;
                        break;
                    case 2:
                        result.HasOpenShift = true;
                        result.HasOpenShiftOver24h = false;
                        result.HasOpenDocument = false;
                        break;
                    case 3:
                        result.HasOpenShift = true;
                        result.HasOpenShiftOver24h = true;
                        result.HasOpenDocument = false;
                        break;
                    case 8:
                        result.HasOpenShift = true;
                        result.HasOpenShiftOver24h = false;
                        result.HasOpenDocument = true;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the COM object from its ProgID on the first call, and sets port, baud rate and
        /// password only then, so later config changes are not applied. Every call reconnects if
        /// the link is down, and Connect returning 0 is success. With throwOnError false every
        /// failure returns false. Otherwise creation failures throw ApplicationException, and
        /// connect failures throw it with the driver's code and description.
        /// </summary>
        private bool TryConnect(bool throwOnError = true)
        {
            if (Driver == null)
            {
                var drvType = Type.GetTypeFromProgID("AddIn.DrvFR");
                if (null == drvType)
                {
                    if (throwOnError) throw new ApplicationException("ShtrihM Driver not found");
                    return false;
                }

                Driver = (IDrvFR48)Activator.CreateInstance(drvType);
                if (Driver == null)
                {
                    if (throwOnError) throw new ApplicationException("ShtrihM Driver cant create");
                    return false;
                }
                Driver.ComNumber = (int)Config.ComNumber;
                Driver.BaudRate = Config.BoundRate;
                Driver.Password = Config.Password;
            }
            Logger.Debug("TryConnect Connected {0}", Driver.Connected);
            if (Driver.Connected)
                return true;
            var result = Driver.Connect();
            if (result == 0)
            {
                return true;
            }
            if (throwOnError)
            {
                throw new ApplicationException($"ShtrihM Error {Driver.ResultCode}:{Driver.ErrorDescription}");
            }
            return false;
        }

        /// <summary>
        /// These only wrap a code, and IsSuccess follows from Code being 0.
        /// </summary>
        private IOperationResult MakeResult(int code)
        {
            return new OperationResult
            {
                Code = code,
            };
        }

        private RegistrationResult MakeRegResult(int code)
        {
            return new RegistrationResult
            {
                Code = code,
            };
        }
    }
}
