// Scene 3, the versus: the objects and inspector values of the scene.
public static class VersusScene
{
    public static void Build() { }
}
