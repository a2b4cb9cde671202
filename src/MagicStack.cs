public class MagicStack<T>
{
    private readonly T[] items;
    private int nextIndex;

    public MagicStack(T[] items)
    {
        this.items = items;
    }

    // The items in their order, starting over after the last
    public T Take()
    {
        T item = items[nextIndex];
        nextIndex = (nextIndex + 1) % items.Length;

        return item;
    }
}
