public interface ISkinChangeListener
{
    void UpdateSkin(Skin skin);
}
