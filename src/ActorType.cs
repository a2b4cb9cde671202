public enum ActorType
{
    Player,
    Enemy
}
