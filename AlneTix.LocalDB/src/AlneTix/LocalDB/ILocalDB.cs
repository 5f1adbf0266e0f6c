namespace AlneTix.LocalDB
{
    public interface ILocalDB
    {
    }
}
