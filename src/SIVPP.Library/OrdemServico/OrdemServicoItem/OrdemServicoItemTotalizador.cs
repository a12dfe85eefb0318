using System;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    /// <summary>
    /// Totais dos valores dos itens de uma ordem de serviço.
    /// </summary>
    [Serializable()]
    public class OrdemServicoItemTotalizador
    {
        public decimal ValorTotal { get; internal set; }

        public decimal ValorDesconto { get; internal set; }

        public decimal ValorLiquido { get; internal set; }
    }
}
