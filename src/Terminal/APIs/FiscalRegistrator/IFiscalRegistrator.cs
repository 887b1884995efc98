using GarleVan.Configuration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    /// <summary>
    /// Фискальный регистратор
    /// </summary>
    public interface ICashier : IDisposable
    {
        /// <summary>
        /// Открыть смену
        /// </summary>
        /// <returns></returns>
        Task<IOperationResult> OpenShift();

        /// <summary>
        /// Закрыть смену
        /// </summary>
        /// <returns></returns>
        Task<IOperationResult> CloseShift();

        /// <summary>
        /// Отрезать чек
        /// </summary>
        /// <returns></returns>
        Task<IOperationResult> Cut();

        /// <summary>
        /// Печать строки нефискального чека
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        Task<IOperationResult> PrintLine(string line);

        /// <summary>
        /// Печать отчета об открытии смены
        /// </summary>
        /// <returns></returns>
        Task<IOperationResult> Report();

        /// <summary>
        /// Регистрация возврата
        /// </summary>
        /// <param name="registration"></param>
        /// <returns>Номер чека</returns>
        Task<IRegistrationResult> Return(Registration registration);

        /// <summary>
        /// Регистрация продажи
        /// </summary>
        /// <param name="registration"></param>
        /// <returns>Номер чека</returns>
        Task<IRegistrationResult> Sale(Registration registration);

        /// <summary>
        /// Reports availability and shift state. It returns a result without throwing when the
        /// register is unreachable.
        /// </summary>
        Task<IState> State();
    }

    /// <summary>
    /// Code 0 means success in both implementations.
    /// </summary>
    public interface IOperationResult
    {
        /// <summary>
        /// Успешна ли операция
        /// </summary>
        bool IsSuccess { get; }

        /// <summary>
        /// Код операции
        /// </summary>
        int Code { get; }
    }

    public interface IRegistrationResult : IOperationResult
    {
        /// <summary>
        /// Номер чека внутренний
        /// </summary>
        int? ChequeNumber { get; }

        /// <summary>
        /// Фискальный номер документа
        /// </summary>
        int? FiscalDocumentNumber { get; }

        /// <summary>
        /// Фискальный признак документа
        /// </summary>
        string FiscalSign { get; }
    }

    /// <summary>
    /// Flags are null when the state cannot be determined.
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// Наименовпние драйвера
        /// </summary>
        string Driver { get; }

        /// <summary>
        /// Касса подключена
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Открыта смена
        /// </summary>
        bool? HasOpenShift { get; }

        /// <summary>
        /// Открыта смена более 24 часов
        /// </summary>
        bool? HasOpenShiftOver24h { get; }

        /// <summary>
        /// Ожидается вывод чека
        /// </summary>
        bool? HasOpenDocument { get; }

        /// <summary>
        /// Произвольные данные о состоянии терминала
        /// </summary>
        IDictionary<string, object> Data { get; }
    }
}
