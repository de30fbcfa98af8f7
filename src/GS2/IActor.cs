namespace GS2
{
    /// <summary>
    /// 接口：根据业务需求拓展不同Actor 
    /// 继承后通过GSU.SetActor获取管理
    /// </summary>
    public interface IActor
    {
        /// <summary>
        /// 标注当前类所属的Actor类
        /// </summary>
        void SetActor(ActorBase actorBase);
    }
}
