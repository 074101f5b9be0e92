// Scene 2, the LAN match: the objects and inspector values of the scene.
public static class LanScene
{
    public static void Build() { }
}
