using System;
using System.Collections.Generic;

namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    /// <summary>
    /// All sums in this model are in kopecks and are converted to rubles for the register.
    /// </summary>
    public class Registration
    {
        public List<RegistrationPosition> Items { get; set; }

        public List<RegistrationPayment> Payments { get; set; }

        /// <summary>
        /// Текст чека вшираемый в операцию
        /// </summary>
        public List<string> InChequeText { get; set; }

        /// <summary>
        /// Скидка на чек в копейках
        /// </summary>
        public int Discount { get; set; }

        /// <summary>
        /// This can be a valid phone or email address of the customer.
        /// Important: This request takes approximately 3-5 seconds to complete. There should be a delay between sending this request and next requests to the printer (or more details, see the “Printer usage warnings” section in the developer's guide)
        /// </summary>
        public string PhoneOrEmail { get; set; }

        /// <summary>
        /// Электрон чек образо печатать ли
        /// </summary>
        public bool Electronically { get; set; }
    }

    public class RegistrationPosition
    {
        public string Title { get; set; }

        /// <summary>
        /// Цена в копейках
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// Количество 
        /// </summary>
        public double Quantity { get; set; }

        /// <summary>
        /// Цена с учетом количества в копейках
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// Налоговая ставка: 0 - НДС 20%, 1 - НДС 10%, 2 - НДС 0%, 3 - Без НДС, 5 - НДС 5%, 6 - НДС 7%
        /// </summary>
        public int Tax { get; set; }

        /// <summary>
        /// Секция
        /// </summary>
        public int Department { get; set; }

        /// <summary>
        /// Признак способа расчета? Количество цифр: 1, поддержка DRV 6.9
        /// Может принимать следующие значения: 
        ///1 – предоплата 100%; 
        ///2 – предоплата; 
        ///3 – аванс; 
        ///4 – полный расчет; 
        ///5 – частичный расчет и кредит; 
        ///6 – передача в кредит; 
        ///7 – оплата кредита.
        /// </summary>
        public int PaymentType { get; set; }

        /// <summary>
        /// Признак предмета?
        /// Количество цифр: 1, поддержка DRV 6.9
        /// Возможные значения:
        /// 1 – товар, 2 - подакцизный товар, 3 – работа, 4 – услуга,
        /// 5 – ставка крипса, 7 – платеж, 8 – агентское вознаграждение,
        /// 9 – составной предмет расчета, 10 – иной предмет расчета.
        /// </summary>
        public int PositionType { get; set; }
    }

    public class RegistrationPayment
    {
        /// <summary>
        /// The type selects the register payment slot Summ1 to Summ16, and only the first entry of
        /// each type is used.
        /// </summary>
        public int Type { get; set; }

        public int Summ { get; set; }
    }
}
