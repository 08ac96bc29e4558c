namespace Game.Code.Pool
{
    public interface IPoolObject
    {
        /// <summary>
        /// Called each time the object is spawned from the pool.
        /// </summary>
        void Refresh();
    }
}
