//视图方向
public enum Axis
{
    X,
    Y,
    Z
}
