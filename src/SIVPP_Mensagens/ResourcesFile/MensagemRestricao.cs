/*
 * Fixed Portuguese messages, one per database restriction name, shown when a save or delete breaks
 * that restriction. Each property returns the same constant text on every call.
 */
namespace SIVPP_Mensagens.ResourcesFile
{
    /// <summary>
    /// Mensagens mostradas quando o banco recusa uma gravação por uma de suas restrições.
    /// </summary>
    public static class MensagemRestricao
    {
        /// <summary>
        /// The only message with a {0} placeholder; it must be passed through string.Format with
        /// the duplicate number, and string.Format throws FormatException if no argument is given
        /// for it.
        /// </summary>
        public static string IX_SIVPP_CIPP_Numero
        {
            get { return "Já existe um CIPP cadastrado com o número {0}."; }
        }

        /// <summary>
        /// The messages ending in _Cadastro all say that a value referenced by the CIPP is not
        /// registered.
        /// </summary>
        public static string FK_SIVPP_CIPP_Principal_Contatos_Cadastro
        {
            get { return "O proprietário informado no CIPP não está cadastrado."; }
        }

        public static string FK_SIVPP_CIPP_SIVPP_OrdensServico_Cadastro
        {
            get { return "A ordem de serviço informada no CIPP não está cadastrada."; }
        }

        /// <summary>
        /// The only message about deleting: the CIPP cannot be removed while it still has photos.
        /// </summary>
        public static string FK_SIVPP_FotosManual_SIVPP_CIPP_Exclusao
        {
            get { return "O CIPP não pode ser excluído porque possui fotos cadastradas."; }
        }

        public static string FK_SIVPP_CIPP_SIVPP_Equipamentos_Cadastro
        {
            get { return "O equipamento informado no CIPP não está cadastrado."; }
        }

        public static string FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns_Cadastro
        {
            get { return "O inspetor informado no CIPP não está cadastrado."; }
        }

        public static string FK_SIVPP_CIPP_Principal_Empresas_Cadastro
        {
            get { return "A empresa informada no CIPP não está cadastrada."; }
        }

        public static string FK_SIVPP_CIPP_SIVPP_OrdensServicoItens_Cadastro
        {
            get { return "O item da ordem de serviço informado no CIPP não está cadastrado."; }
        }

        public static string FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT_Cadastro
        {
            get { return "O responsável técnico informado no CIPP não está cadastrado."; }
        }
    }
}
