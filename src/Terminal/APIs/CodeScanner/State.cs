namespace GarleVan.Terminal.APIs.CodeScanner
{
    /// <summary>
    /// Состояние сканера
    /// </summary>
    class State : IState
    {
        /// <summary>
        /// Наименовпние драйвера
        /// </summary>
        public string Driver { get; set; }

        /// <summary>
        /// Доступен
        /// </summary>
        public bool IsAvailable { get; set; }
    }
}
