// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;

namespace OtimizaCoreSF
{
    /// <summary>
    /// The outcome of a Try* call: success, or the text of what went wrong.
    /// </summary>
    [Serializable()]
    public class Mensagem
    {
        private readonly string _texto;

        public Mensagem()
        {
            _texto = string.Empty;
        }

        public Mensagem(string texto)
        {
            _texto = texto ?? string.Empty;
        }

        public bool Sucesso
        {
            get { return _texto.Length == 0; }
        }

        public override string ToString()
        {
            return _texto;
        }
    }

    /// <summary>
    /// Turns an exception caught by a Try* call into its <see cref="Mensagem"/>.
    /// </summary>
    public static class ExceptionHandlerBlock
    {
        public static void CatchGetBlock(Exception ex, ref Mensagem mensagem)
        {
            mensagem = Falha("obter", ex);
        }

        public static void CatchNewBlock(Exception ex, ref Mensagem mensagem)
        {
            mensagem = Falha("criar", ex);
        }

        public static void CatchSaveBlock(Exception ex, ref Mensagem mensagem)
        {
            mensagem = Falha("salvar", ex);
        }

        public static void CatchDeleteBlock(Exception ex, ref Mensagem mensagem)
        {
            mensagem = Falha("excluir", ex);
        }

        private static Mensagem Falha(string operacao, Exception ex)
        {
            return new Mensagem(string.Format("Não foi possível {0} o objeto: {1}", operacao, ex.Message));
        }
    }

    public static class MensagemErroSF
    {
        public const string ObjetoNaoValido = "O objeto não é válido: {0}";
    }

    public static class MensagemDefeitoSF
    {
        public const string ArgumentoNulo = "Argumento nulo: {0}";
    }
}
