-- Local data database (MobileEnc.sdf): SQLite schema of the tables the program reads and writes.
-- Text columns compare without case (COLLATE NOCASE); the SqlServerCe stand-in stores text
-- parameters without trailing blanks, so comparisons behave like SQL CE's nchar columns.
-- Dates are text yyyy-MM-dd, times HH:mm:ss (visitas HH:mm); money is REAL.

CREATE TABLE clientes (
    codigo TEXT COLLATE NOCASE PRIMARY KEY,
    descricao TEXT COLLATE NOCASE,
    contribuinte TEXT COLLATE NOCASE,
    deferencia TEXT COLLATE NOCASE,
    morada TEXT COLLATE NOCASE,
    localidade TEXT COLLATE NOCASE,
    codigopostal TEXT COLLATE NOCASE,
    precario TEXT COLLATE NOCASE,
    desconto1 REAL,
    desconto2 REAL,
    desconto3 REAL,
    situacao TEXT COLLATE NOCASE
);

CREATE TABLE produtos (
    codigo TEXT COLLATE NOCASE PRIMARY KEY,
    descricao TEXT COLLATE NOCASE,
    situacao TEXT COLLATE NOCASE,
    unidade TEXT COLLATE NOCASE,
    grupo TEXT COLLATE NOCASE,
    familia TEXT COLLATE NOCASE,
    subfamilia TEXT COLLATE NOCASE,
    ivaincluido TEXT COLLATE NOCASE,
    taxaiva REAL,
    precovenda1 REAL,
    precovenda2 REAL,
    precovenda3 REAL,
    precovenda4 REAL,
    precovenda5 REAL,
    precovenda6 REAL,
    precovenda7 REAL,
    ultprecocusto REAL,
    ultprecocompra REAL,
    precomediocusto REAL,
    desconto1 REAL,
    desconto2 REAL,
    desconto3 REAL,
    lote TEXT COLLATE NOCASE,
    existencia REAL,
    valorimposto REAL,
    qtyconverteetiquetas REAL,
    paracriar INTEGER
);

CREATE TABLE armazensexistencia (
    produto TEXT COLLATE NOCASE,
    armazem TEXT COLLATE NOCASE,
    lote TEXT COLLATE NOCASE,
    datafabrico TEXT COLLATE NOCASE,
    datavalidade TEXT COLLATE NOCASE,
    existencia REAL
);

CREATE TABLE clienteprodutos (
    cliente TEXT COLLATE NOCASE,
    produto TEXT COLLATE NOCASE
);

-- datainicial = datafinal = '' means no time limit
CREATE TABLE tabdescontos (
    produto TEXT COLLATE NOCASE,
    armazem TEXT COLLATE NOCASE,
    cliente TEXT COLLATE NOCASE,
    datainicial TEXT COLLATE NOCASE DEFAULT '',
    datafinal TEXT COLLATE NOCASE DEFAULT '',
    promo TEXT COLLATE NOCASE,
    preco REAL,
    desconto1 REAL,
    desconto2 REAL,
    desconto3 REAL,
    codigopromocao TEXT COLLATE NOCASE,
    designacao TEXT COLLATE NOCASE,
    info TEXT COLLATE NOCASE,
    codigobonus TEXT COLLATE NOCASE
);

CREATE TABLE bonuspatamares (
    codigo TEXT COLLATE NOCASE,
    limiteminimo REAL,
    limitemaximo REAL,
    bonusquantidade REAL
);

CREATE TABLE movimentos (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    enviadoecn TEXT COLLATE NOCASE,
    proveniencia TEXT COLLATE NOCASE,
    cliente TEXT COLLATE NOCASE,
    produto TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    hora TEXT COLLATE NOCASE,
    quantidade REAL,
    preco REAL,
    desconto1 REAL,
    desconto2 REAL,
    desconto3 REAL,
    promo TEXT COLLATE NOCASE,
    promocao TEXT COLLATE NOCASE,
    obs TEXT COLLATE NOCASE,
    unidade TEXT COLLATE NOCASE,
    unidadepos INTEGER,
    dataentrega TEXT COLLATE NOCASE DEFAULT NULL,
    obsgeral TEXT COLLATE NOCASE
);

CREATE TABLE histobjectivos (
    produto TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    quantidade REAL
);

CREATE TABLE tabobjectivos (
    produto TEXT COLLATE NOCASE,
    quantidade REAL,
    datainicial TEXT COLLATE NOCASE,
    datafinal TEXT COLLATE NOCASE
);

CREATE TABLE movcliente (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente TEXT COLLATE NOCASE,
    tipo TEXT COLLATE NOCASE,
    numero TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    datavenc TEXT COLLATE NOCASE,
    totaldoc REAL,
    saldodoc REAL,
    afecta TEXT COLLATE NOCASE
);

CREATE TABLE movproduto (
    cliente TEXT COLLATE NOCASE,
    produto TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    tipo TEXT COLLATE NOCASE,
    numero TEXT COLLATE NOCASE,
    quantidade REAL,
    preco REAL,
    desconto1 REAL,
    desconto2 REAL,
    desconto3 REAL,
    bonus REAL,
    afectastk TEXT COLLATE NOCASE
);

CREATE TABLE pagacomo (
    codigo TEXT COLLATE NOCASE,
    descricao TEXT COLLATE NOCASE
);

CREATE TABLE recibos (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente TEXT COLLATE NOCASE,
    tipo TEXT COLLATE NOCASE,
    numero TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    hora TEXT COLLATE NOCASE,
    valor REAL,
    pagacomo TEXT COLLATE NOCASE,
    enviadoecn TEXT COLLATE NOCASE,
    enviadosql TEXT COLLATE NOCASE,
    observacoes TEXT COLLATE NOCASE
);

CREATE TABLE reciboslin (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    cliente TEXT COLLATE NOCASE,
    recibotipo TEXT COLLATE NOCASE,
    recibonum TEXT COLLATE NOCASE,
    doctipo TEXT COLLATE NOCASE,
    docnum TEXT COLLATE NOCASE,
    docdata TEXT COLLATE NOCASE,
    docvalor REAL,
    creditotipo TEXT COLLATE NOCASE,
    creditonum TEXT COLLATE NOCASE,
    creditodata TEXT COLLATE NOCASE
);

CREATE TABLE observacoes (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    tipo TEXT COLLATE NOCASE,
    obs TEXT COLLATE NOCASE
);

CREATE TABLE visitas (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    vendedor TEXT COLLATE NOCASE,
    cliente TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    hora TEXT COLLATE NOCASE,
    guid TEXT COLLATE NOCASE,
    enviadoecn TEXT COLLATE NOCASE
);

CREATE TABLE concorrencia (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    enviadoecn TEXT COLLATE NOCASE,
    data TEXT COLLATE NOCASE,
    produto TEXT COLLATE NOCASE,
    concorrente TEXT COLLATE NOCASE,
    preco REAL,
    observa TEXT COLLATE NOCASE,
    guid TEXT COLLATE NOCASE
);

CREATE TABLE concorrenciaobs (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    observa TEXT COLLATE NOCASE UNIQUE
);

CREATE TABLE concorrenciaconc (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    concorrente TEXT COLLATE NOCASE UNIQUE
);

-- quantidade NULL = not counted yet
CREATE TABLE produtosinventario (
    numregisto INTEGER PRIMARY KEY AUTOINCREMENT,
    produto TEXT COLLATE NOCASE,
    armazem TEXT COLLATE NOCASE,
    produtodescricao TEXT COLLATE NOCASE,
    quantidade REAL,
    localizacao TEXT COLLATE NOCASE,
    lote TEXT COLLATE NOCASE,
    estacao TEXT COLLATE NOCASE,
    sexo TEXT COLLATE NOCASE,
    referencia TEXT COLLATE NOCASE,
    modelo TEXT COLLATE NOCASE,
    cor TEXT COLLATE NOCASE,
    tamanho TEXT COLLATE NOCASE,
    comprimento TEXT COLLATE NOCASE,
    fornecedor TEXT COLLATE NOCASE
);

CREATE TABLE produtosinventariotabelas (
    tabela TEXT COLLATE NOCASE,
    codigo TEXT COLLATE NOCASE,
    descricao TEXT COLLATE NOCASE
);
