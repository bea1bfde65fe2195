//操作模式
public enum Operate
{
    create,
    destroy
}
