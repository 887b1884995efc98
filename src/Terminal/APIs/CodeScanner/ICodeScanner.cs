using System;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.CodeScanner
{
    /// <summary>
    /// Сканер штрихкодов
    /// </summary>
    interface ICodeScanner : IDisposable
    {
        /// <summary>
        /// Сканирование
        /// </summary>
        /// <param name="timeout">Таймаут выполнения</param>
        /// <returns></returns>
        Task<string> Scan(int? timeout);
        /// <summary>
        /// Отменить предыдущий вызов Сканирование
        /// </summary>
        /// <returns></returns>
        Task<bool> Cancel();
        /// <summary>
        /// Состояние
        /// </summary>
        /// <returns></returns>
        Task<IState> State();
    }

    /// <summary>
    /// Scanner state.
    /// </summary>
    interface IState
    {
        /// <summary>
        /// Наименовпние драйвера
        /// </summary>
        string Driver { get; }

        /// <summary>
        /// Подключены ли
        /// </summary>
        bool IsAvailable { get; }
    }
}
