-- Local configuration database (Config.sdf): the one settings row and the saved grid column widths.

CREATE TABLE Configura (
    vendedor TEXT COLLATE NOCASE,
    codigoecnvendedor TEXT COLLATE NOCASE,
    fornecedor_codigoecn TEXT COLLATE NOCASE,
    fornecedor_contribuinte TEXT COLLATE NOCASE,
    armazem TEXT COLLATE NOCASE,
    decimaisgeral INTEGER,
    decimaispreco INTEGER,
    decimaisquantidade INTEGER,
    tipopreco TEXT COLLATE NOCASE,
    preco TEXT COLLATE NOCASE,
    tipodesconto TEXT COLLATE NOCASE,
    desconto1 TEXT COLLATE NOCASE,
    desconto2 TEXT COLLATE NOCASE,
    desconto3 TEXT COLLATE NOCASE,
    alteraprecos TEXT COLLATE NOCASE,
    alteradescontos TEXT COLLATE NOCASE,
    movimentaclientesbloqueados TEXT COLLATE NOCASE,
    scanner TEXT COLLATE NOCASE,
    eliminarecibos TEXT COLLATE NOCASE,
    alteranumerosrecibos TEXT COLLATE NOCASE,
    tiporec TEXT COLLATE NOCASE,
    tiporec1 TEXT COLLATE NOCASE,
    ultnumerorec TEXT COLLATE NOCASE,
    ultnumerorec1 TEXT COLLATE NOCASE,
    diashistobjectivos INTEGER,
    unidadesencomendas TEXT COLLATE NOCASE,
    imprimeprecodescontoencomenda INTEGER,
    imprimetotaisencomenda INTEGER,
    empresacab1 TEXT COLLATE NOCASE,
    empresacab2 TEXT COLLATE NOCASE,
    empresacab3 TEXT COLLATE NOCASE,
    empresacab4 TEXT COLLATE NOCASE,
    empresacab5 TEXT COLLATE NOCASE,
    empresacab6 TEXT COLLATE NOCASE,
    empresacab7 TEXT COLLATE NOCASE,
    printer_comport TEXT COLLATE NOCASE,
    printer_comspeed TEXT COLLATE NOCASE,
    printer_espera INTEGER,
    ecn_url TEXT COLLATE NOCASE,
    sql_servidor TEXT COLLATE NOCASE,
    sql_basedados TEXT COLLATE NOCASE,
    sql_utilizador TEXT COLLATE NOCASE,
    sql_password TEXT COLLATE NOCASE,
    ultimaexportacao TEXT COLLATE NOCASE
);

INSERT INTO Configura VALUES (
    '01', 'VEND01', 'FORN01', '500000000', '001',
    2, 3, 2,
    'C', '1', 'C', '1', '2', '3',
    'S', 'S', 'N', 'N', 'S', 'S',
    'REC', 'RC1', '0', '0',
    30, 'UN' || char(13, 10) || 'CX', 1, 1,
    'Empresa de Teste, Lda', 'Rua Principal, 1', '1000-001 Lisboa', 'NIF 500000000', '', '', '',
    '/tmp/mobileenc/impressora', '9600', 0,
    'http://127.0.0.1:8089/ECNService.asmx', '127.0.0.1,14330', 'Central', 'pda', 'pda',
    ''
);

CREATE TABLE ColsWidths (
    grid TEXT COLLATE NOCASE,
    coluna TEXT COLLATE NOCASE,
    largura INTEGER,
    PRIMARY KEY (grid, coluna)
);
