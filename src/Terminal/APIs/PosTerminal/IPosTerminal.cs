using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.PosTerminal
{
    /// <summary>
    /// POS терминал
    /// </summary>
    public interface IPosTerminal : IDisposable
    {
        /// <summary>
        /// Runs the terminal's end-of-day reconciliation.
        /// </summary>
        Task<IOperationResult> CloseDay();
        /// <summary>
        /// Refund of an earlier sale, identified by the RRN and AuthCode from that sale.
        /// </summary>
        Task<IOperationResult> Return(int amount, string rrn, string authCode);
        /// <summary>
        /// Void of an earlier sale. Smart.Sale uses this to reverse a charge when the receipt
        /// fails.
        /// </summary>
        Task<IOperationResult> Cancel(int amount, string rrn, string authCode);
        /// <summary>
        /// The amount is in kopecks.
        /// </summary>
        Task<IOperationResult> Sale(int amount);
        Task<IState> State();
        /// <summary>
        /// Прервать текущую операцию
        /// </summary>
        /// <returns></returns>
        Task<bool> Abort();
    }

    /// <summary>
    /// Terminal operation result. RRN and AuthCode are needed later to cancel or refund the
    /// operation.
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

        /// <summary>
        /// Номер транзакции в терминале
        /// </summary>
        string RRN { get; }

        /// <summary>
        /// код авторизации операции в терминале
        /// </summary>
        string AuthCode { get; }

        /// <summary>
        /// Чеки от терминала
        /// </summary>
        List<string> Cheques { get; }

        /// <summary>
        /// Произвольные данные ответа при запросе состояния терминала
        /// </summary>
        IDictionary<string, object> Data { get; }
    }

    /// <summary>
    /// Card terminal state.
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// Наименовпние драйвера
        /// </summary>
        string Driver { get; }

        /// <summary>
        /// Подключен ли
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Произвольные данные о состоянии терминала
        /// </summary>
        IDictionary<string, object> Data { get; }
    }
}
