namespace Zenmezo.DataAccess
{
    /// <summary>
    /// The names callers use to make a unit of work; each makes a new UnitOfWork.
    /// </summary>
    public static class UnitOfWorkFactory
    {
        public static UnitOfWork Create() => new UnitOfWork();

        public static UnitOfWork CreateUnitOfWork() => new UnitOfWork();

        public static UnitOfWork NewUnitOfWork() => new UnitOfWork();
    }

    public static class UowFactory
    {
        public static UnitOfWork CreateNoValidation() => new UnitOfWork();
    }

    public static class InternalStorage
    {
        public static UnitOfWork CreateUnitOfWork() => new UnitOfWork();
    }
}
