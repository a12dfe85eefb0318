-- Sample rows for the example: a few services of March 2024, SivWin and SIVPP.
INSERT INTO Principal_DatabaseVersion (Modulo, Versao) VALUES ('SivPP', '1.0')
GO
INSERT INTO RelatoriosSiv_SivWin_Clientes_View (AberturaDataHora, TipoServico, TipoCsvNome, TipoCsvSerproNome, Status, Nome_RazaoSocial, Bairro, Municipio) VALUES
    ('2024-03-04T09:10:00', 'LD', 'PASSAGEIRO', '', 1, 'TRANSPORTES VITÓRIA LTDA', 'CENTRO', 'VITÓRIA'),
    ('2024-03-05T14:30:00', 'LD', 'CARGA', '', 1, 'TRANSPORTES VITÓRIA LTDA', 'CENTRO', 'VITÓRIA'),
    ('2024-03-07T08:00:00', 'SR', '', 'PASSAGEIRO', 1, 'JOÃO DA SILVA', 'JARDIM CAMBURI', 'VITÓRIA'),
    ('2024-03-11T10:45:00', 'LG', '', '', 1, 'AUTO ESCOLA SERRANA', 'LARANJEIRAS', 'SERRA'),
    ('2024-03-12T16:20:00', 'LD', 'CARGA', '', 2, 'MARIA SOUZA', 'PRAIA DO CANTO', 'VITÓRIA'),
    ('2024-03-18T11:00:00', 'LD', 'CARGA', '', 1, 'JOÃO DA SILVA', 'JARDIM CAMBURI', 'VITÓRIA'),
    ('2024-04-02T09:00:00', 'LD', 'CARGA', '', 1, 'AUTO ESCOLA SERRANA', 'LARANJEIRAS', 'SERRA')
GO
INSERT INTO RelatoriosSiv_SIVPP_Top10Clientes_View (AberturaDataHora, TipoServico, Status, Nome_RazaoSocial, Bairro, Municipio) VALUES
    ('2024-03-06T13:00:00', 'CIPP', 'FI', 'TRANSPORTES VITÓRIA LTDA', 'CENTRO', 'VITÓRIA'),
    ('2024-03-20T15:30:00', 'CIV', 'FI', 'QUÍMICA CAPIXABA S/A', 'CIVIT', 'SERRA'),
    ('2024-03-21T09:30:00', 'CIV', 'CA', 'QUÍMICA CAPIXABA S/A', 'CIVIT', 'SERRA')
GO
