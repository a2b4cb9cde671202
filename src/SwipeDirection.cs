public enum SwipeDirection
{
    Left,
    Right
}
