namespace UserAuthority.Model
{
    /// <summary>
    /// 用户权限：一个权限编号，与菜单项的 Tag 对应
    /// </summary>
    public class AuthModel
    {
        /// <summary>
        /// 权限编号
        /// </summary>
        public string AuthNo { get; set; }
    }
}
